/*
 * Awake destroys this game object. Start attaches a Button click listener that opens a store page
 * through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SteamURLButton : MonoBehaviour
{
    private Button url;

    public void Awake()
    {
        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        url = gameObject.GetComponent<Button>();
        if (url)
        {
            url?.onClick.AddListener(() =>
            {
                Application.OpenURL("https://store.steampowered.com/app/3161220/");
            });
        }
    }
}
