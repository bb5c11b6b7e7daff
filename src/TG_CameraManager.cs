/*
 * Positions and zooms the main scene camera for a Fungus stage: framing one character's slot,
 * framing a group of occupied slots, moving to any point, entering or leaving a brewing view, and
 * returning to the start view. Init must run first, because it caches the main camera and the
 * start position and size that later calls return to. Each camera move ends by handing a target
 * size to ZoomCamera, which works for both orthographic size and perspective field of view and
 * runs the caller's completion callback. SetAutoCamera reads the occupied stage slots, sets a
 * running flag, and clears it through OnComplateCameraMove when the zoom tween ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using DG.Tweening;

public class TG_CameraManager : MonoBehaviour
{
    #region ----- ENUMS -----
    /// <summary>
    /// Names of stage positions; ZoomToChara passes a value's name through ToString to
    /// Stage.GetPosition, so each name must match a stage position name exactly.
    /// </summary>
    public enum Position
    {
        MiddleLeft,
        MiddleRight,
        Left,
        Right,
        OffscreenLeft,
        OffscreenRight,
        Middle,
        StartingPos
    }
    public enum CameraState
    {
        NormalView,
        Zoom,
        StartingPos,
        CustomZoom
    }
    #endregion
    /// <summary>
    /// Start position and size captured by Init; StaringPosView returns to them.
    /// </summary>
    private Vector3 startPos;
    private float startSize;
    [HideInInspector] public Camera gameCamera;
    public Stage stage;
    public GameObject blurPanel;

    [Header("Camera Status")]
    public float cameraZoomSize;
    public CameraState cameraState;
    /// <summary>
    /// Target of the last camera move; StaringPosView sets it to (0,0,-10) rather than to the
    /// cached start position.
    /// </summary>
    public Vector3 cameraVectorPostion;
    /// <summary>
    /// Size or field of view saved on entering brew mode, so that leaving brew mode can tween back
    /// to it.
    /// </summary>
    public float startZoomBeforeBrewing;

    #region ----- Camera Settings -----
    [Header("Camera Settings")]
    public float zoomBrewingCamera = 1.7f;
    /// <summary>
    /// Default horizontal offset from a character's slot when zooming in; ZoomToChara and
    /// MoveAndZoom scale it and turn it toward the stage centre.
    /// </summary>
    [SerializeField] private Vector2 offsetZoomChara = new Vector2(0.25f,0f);
    public Vector2 offsetBrewingCamera = new Vector2(2, 0);
    [SerializeField] private float superZoomPerspectiveDefautValue = 10f;
    [SerializeField] private float zoomPerspectiveDefautValue = 18f;
    [SerializeField] private float normalPerspectiveDefautValue = 23f;
    [SerializeField] private float superZoomOrtographicDefaultValue = 1.4f;
    [SerializeField] private float zoomOrthographicDefautValue = 1.7f;
    [SerializeField] private float normalOrthographicDefautValue = 2f;
    [SerializeField] private float cameraDefaultTweenTime = 1.2f;
    #endregion

    public void Init()
    {
        // Caches Camera.main; other methods use gameCamera without a null check, so they depend on
        // this call having run.
        gameCamera = Camera.main;
        startPos = gameCamera.transform.position;
        if (gameCamera.orthographic)
        {
            // The cached value is the orthographic size or the field of view, matching how
            // ZoomCamera interprets sizes for this camera.
            startSize = cameraZoomSize = gameCamera.orthographicSize;
        }
        else
        {
            startSize = cameraZoomSize = gameCamera.fieldOfView;
        }
    }
    public void CalculateBrewOffsetCamera()
    {
        // Safe area position divided by screen width gives the left inset as a viewport fraction;
        // only its x part is used below.
        Rect safeArea = Screen.safeArea;
        Vector2 position = safeArea.position;
        position /= (float)Screen.width;
        Vector2 point = gameCamera.ViewportToWorldPoint(new Vector3(.5f, .5f, 0f));
        // Example: with no inset the reference point sits at viewport x 0.225, so the offset is
        // the world distance between the screen centre and a point 27.5% of the width to its left.
        Vector2 currentSafeAreaReference = gameCamera.ViewportToWorldPoint(new Vector3(.225f+position.x, .5f, 0f ));

        offsetBrewingCamera = point - currentSafeAreaReference;
        // Only a positive horizontal distance is kept and the vertical part is zeroed, so
        // MoveCameraBrewMode shifts the camera sideways only.
        offsetBrewingCamera.x = Mathf.Abs(point.x - currentSafeAreaReference.x);
        offsetBrewingCamera.y = 0f;
    }
    #region -----CAMERA MOVING & ZOOM -----
    /// <summary>
    /// Zooms the camera to the specific chara position.
    /// </summary>
    /// <param name="position">Position</param>
    /// <param name="tweenTime">Tween time.</param>
    public void ZoomToChara(Position position, bool useCustomOffset, Vector2 customOffset, float tweenTime = 1.2f, bool useCustomtweenTime = false, bool isSuperZoom = false, Action onComplate = null)
    {
        // When useCustomtweenTime is false the tweenTime argument is ignored and the inspector
        // default is used.
        float usingTweenTime = useCustomtweenTime ? tweenTime:cameraDefaultTweenTime;
        cameraState = CameraState.Zoom;
        Vector3 newPos = new Vector3();
        
        RectTransform selectedChara = stage.GetPosition(position.ToString());
        
        // With a custom offset the offset is added to the slot's local x as given, with no sign or
        // scaling; y is taken relative to the camera's current height.
        if(useCustomOffset)
        {
            newPos.x = customOffset.x;
            newPos.y = customOffset.y;
            newPos.z = -10f;
            newPos.x = newPos.x + selectedChara.localPosition.x;
            newPos.y = newPos.y + gameCamera.transform.position.y;
        }
        else
        {
            newPos.x = offsetZoomChara.x;
            newPos.y = offsetZoomChara.y;
            newPos.z = -10f;
            
            float rawPost = Math.Abs(selectedChara.localPosition.x);
            // The offset is tripled for slots between 1 and 3 units from centre and applied once
            // otherwise; the sign points it back toward centre. Example with offset 0.25: slot x
            // -2 gives 1 × 0.25 × 3 − 2 = -1.25; slot x 0.5 gives -0.25 + 0.5 = 0.25; slot x 5
            // gives 4.75.
            float pMultiplier = rawPost <= 1 ? 1 : rawPost <= 3 ? 3 : 1;
            float pSign = selectedChara.localPosition.x < 0 ? 1f : -1f;
            newPos.x = pSign * newPos.x * pMultiplier + selectedChara.localPosition.x;
            newPos.y = newPos.y + gameCamera.transform.position.y;
        }
        
        // The move tween and the zoom tween run at the same time; only the zoom tween carries the
        // completion callback.
        gameCamera.transform.DOLocalMove(newPos, usingTweenTime);
        
        if (gameCamera.orthographic)
        {
            if (isSuperZoom)
            {
                ZoomCamera(superZoomOrtographicDefaultValue, usingTweenTime, onComplate);
            }
            else
            {
                ZoomCamera(zoomOrthographicDefautValue, usingTweenTime, onComplate);
            }
        }
        else
        {
            if (isSuperZoom)
            {
                ZoomCamera(superZoomPerspectiveDefautValue, usingTweenTime, onComplate);
            }
            else
            {
                ZoomCamera(zoomPerspectiveDefautValue, usingTweenTime, onComplate);
            }
        }
        // The blur panel is shown while zoomed in; StaringPosView hides it again.
        if (blurPanel != null)
        {
            blurPanel.SetActive(true);
        }
        cameraVectorPostion = newPos;
    }
    /// <summary>
    /// Same as the enum overload but looks up the slot by its string name and has no super zoom
    /// option. SetAutoCamera uses this overload for a single character.
    /// </summary>
    public void ZoomToChara(string position, bool useCustomOffset, Vector2 customOffset, float tweenTime = 1.2f, bool useCustomtweenTime = false, Action onComplate = null)
    {
        float usingTweenTime = useCustomtweenTime ? tweenTime:cameraDefaultTweenTime;
        cameraState = CameraState.Zoom;
        Vector3 newPos = new Vector3();
        
        RectTransform selectedChara = stage.GetPosition(position);
        
        if(useCustomOffset)
        {
            newPos.x = customOffset.x;
            newPos.y = customOffset.y;
            newPos.z = -10f;
            newPos.x = newPos.x + selectedChara.localPosition.x;
            newPos.y = newPos.y + gameCamera.transform.position.y;
        }
        else
        {
            newPos.x = offsetZoomChara.x;
            newPos.y = offsetZoomChara.y;
            newPos.z = -10f;
            float rawPost = Math.Abs(selectedChara.localPosition.x);
            float pMultiplier = rawPost <= 1 ? 1 : rawPost <= 3 ? 3 : 1;
            float pSign = selectedChara.localPosition.x < 0 ? 1f : -1f;
            newPos.x = pSign * newPos.x * pMultiplier + selectedChara.localPosition.x;
            newPos.y = newPos.y + gameCamera.transform.position.y;
        }
        
        gameCamera.transform.DOLocalMove(newPos, usingTweenTime);
        
        if (gameCamera.orthographic)
        {
            ZoomCamera(zoomOrthographicDefautValue, usingTweenTime, onComplate);
        }
        else
        {
            ZoomCamera(zoomPerspectiveDefautValue, usingTweenTime, onComplate);
        }
        if (blurPanel != null)
        {
            blurPanel.SetActive(true);
        }
        cameraVectorPostion = newPos;
    }

    /// <summary>
    /// Returns the camera to its original position.
    /// </summary>
    /// <param name="tweenTime">Tween time.</param>

    public void StaringPosView(float tweenTime = 1.2f, bool useCustomValue = false, Action onComplate = null)
    {
        if (useCustomValue)
        {
            // A zero tween time with useCustomValue snaps the camera and, through ZoomCamera, also
            // sets the size at once and calls the callback synchronously.
            if (tweenTime == 0)
            {
                gameCamera.transform.position = new Vector3(startPos.x, startPos.y, -10f);
            }
            else
            {
                gameCamera.transform.DOLocalMove(new Vector3(startPos.x, startPos.y, -10f), tweenTime);
            }
        }
        else
        {
            // Without useCustomValue the passed time is replaced by one second for both the move
            // and the zoom.
            tweenTime = 1f;
            gameCamera.transform.DOLocalMove(new Vector3(startPos.x, startPos.y, -10f), tweenTime);
        }
        // Restores the size captured by Init, so the start view is the same whether the camera is
        // orthographic or perspective.
        ZoomCamera(startSize, tweenTime, onComplate);
        if (blurPanel != null)
        {
            blurPanel.SetActive(false);
        }
        cameraState = CameraState.StartingPos;
        cameraVectorPostion = new Vector3(0, 0, -10f);
    }

    /// <summary>
    /// Moves the camera to a specific position and zooms it.
    /// </summary>
    /// <param name="position">Position.</param>
    /// <param name="zoomSize">size of zoom.</param>
    /// <param name="tweenTime">Tween time.</param>
    /// <param name="onComplete">On Complete.</param>
    public void MoveAndZoom(CameraState cameraState, Vector3 position, float zoomSize, float tweenTime = 0, bool usingOffsetZoomChara = true,  bool useDefaultOffsetCenter = false, System.Action onComplete = null)
    {
        // The parameter shadows the field, so the field is written explicitly through this.
        this.cameraState = cameraState;
        
        Vector3 setOffsetValue = usingOffsetZoomChara ? new Vector3(offsetZoomChara.x, offsetZoomChara.y, -10f) : new Vector3(0, 0, -10f);
        
        // Requesting StartingPos ignores position and zoomSize and returns to the start view with
        // the same tween time; onComplete is not passed on in that case.
        if(cameraState == CameraState.StartingPos) 
        {
            StaringPosView(tweenTime,true);
            return;
        }
        
        setOffsetValue.x += position.x;
        // Only x follows the target position; y is the offset added to the camera's current
        // height, and the target's y and z are ignored.
        setOffsetValue.y = setOffsetValue.y +  gameCamera.transform.position.y;

        if (useDefaultOffsetCenter)
        {
            float rawPost = Math.Abs(position.x);
            float pMultiplier = rawPost <= 1 ? 1 : rawPost <= 3 ? 2 : 1;
            
            float pSign = position.x < 0 ? 1f : -1f;
            // Subtracting position.x recovers the bare offset, which is then doubled for targets 1
            // to 3 units from centre and turned toward centre. Example with offset 0.25 and x 2:
            // -1 × 0.25 × 2 + 2 = 1.5. With usingOffsetZoomChara false the offset is zero and x
            // stays at the target.
            setOffsetValue.x = pSign * (setOffsetValue.x - position.x)  * pMultiplier + position.x;
        }
        
        // A zero tween time snaps the camera and passes zero to ZoomCamera, so the callback runs
        // before this method returns.
        if (tweenTime == 0f)
        {
            gameCamera.transform.position = setOffsetValue;
        }
        else
        {
            gameCamera.transform.DOLocalMove(setOffsetValue, tweenTime);
        }
        
        ZoomCamera(zoomSize, tweenTime, onComplete);
        cameraVectorPostion = setOffsetValue;
    }

    /// <summary>
    /// Zooms the camera.
    /// </summary>
    /// <param name="zoomSize">Zoom size.</param>
    /// <param name="time">Time of tween.</param>
    /// <param name="onComplate">On complate tween event.</param>
    private void ZoomCamera(float zoomSize, float time, Action onComplate = null)
    {
        // A zero time sets the size directly and calls the callback immediately instead of
        // tweening.
        if (time == 0)
        {
            if (gameCamera.orthographic)
            {
                gameCamera.orthographicSize = zoomSize;
            }
            else
            {
                gameCamera.fieldOfView = zoomSize;
            }
            if (onComplate != null) onComplate();
        }
        else
        {
            // When no callback is given, the tween end still clears the auto-camera running flag.
            if(onComplate == null) onComplate = () => { setAutoCameraRunning = false; };
            if (gameCamera.orthographic)
            {
                gameCamera.DOOrthoSize(zoomSize, time).OnComplete(() => onComplate());
            }
            else
            {
                gameCamera.DOFieldOfView(zoomSize, time).OnComplete(() => onComplate());
            }
        }
        cameraZoomSize = zoomSize;
    }
    #endregion
    #region -----CameraBrew-----
    public void MoveCameraBrewMode(bool isBrewMode, string position, Action onComplete = null)
    {
        // An empty name keeps the current camera x; otherwise the slot's world position from
        // GetCameraPosition is used. In both cases the height stays at the camera's current y.
        Vector3 pos = !string.IsNullOrEmpty(position) ? GetCameraPosition(position) : gameCamera.transform.position;

        pos.y = gameCamera.transform.position.y;
        // Entering brew mode adds the brew offset and leaving subtracts it, so entering and then
        // leaving with the same name gives the same position.
        int i = isBrewMode? 1 : -1;
        pos.x += offsetBrewingCamera.x*i;
        pos.y += offsetBrewingCamera.y*i;
        pos.z = -10f;
        if (isBrewMode)
        {
            // The current size is saved before the brew zoom changes it; WaitMoveCamera tweens
            // back to it.
            startZoomBeforeBrewing = gameCamera.orthographic ? gameCamera.orthographicSize : gameCamera.fieldOfView; 
            gameCamera.transform.DOLocalMove(pos,cameraDefaultTweenTime);
            
            if (gameCamera.orthographic == true)
            {
                gameCamera.DOOrthoSize(zoomBrewingCamera,cameraDefaultTweenTime).OnComplete(() =>
                {
                    if(onComplete != null)
                    {
                        onComplete();
                    }
                });
            }
            else
            {
                // In perspective mode the brewing field of view is the fixed 23, not
                // zoomBrewingCamera.
                gameCamera.DOFieldOfView(23f,cameraDefaultTweenTime).OnComplete(() =>
                {
                    if(onComplete != null)
                    {
                        onComplete();
                    }
                });
            }
            return;
        }
        else
        {
            // An earlier exit coroutine still waiting is stopped, so only the newest exit runs its
            // callback; tweens it already started are not stopped here.
            if (moveCameraBrewModeCorutine != null)
            {
                StopCoroutine(moveCameraBrewModeCorutine);
                moveCameraBrewModeCorutine = null;
            }
            moveCameraBrewModeCorutine = StartCoroutine(WaitMoveCamera(pos,gameCamera,onComplete));
        }
        cameraVectorPostion = pos;
    }
    Coroutine moveCameraBrewModeCorutine;
    /// <summary>
    /// Starts the move and the zoom back to the pre-brew size, waits until the zoom tween
    /// completes, then runs the callback.
    /// </summary>
    IEnumerator WaitMoveCamera(Vector3 newPos, Camera gameCamera, Action onComplete)
    {
        gameCamera.transform.DOLocalMove(newPos,cameraDefaultTweenTime);
        yield return (gameCamera.orthographic ? gameCamera.DOOrthoSize(startZoomBeforeBrewing, cameraDefaultTweenTime) : gameCamera.DOFieldOfView(startZoomBeforeBrewing, cameraDefaultTweenTime)).WaitForCompletion();
        if (onComplete != null) 
        {
            onComplete();
        }
    }
    #endregion
    #region  ---- AUTO CAMERA -----
    /// <summary>
    /// True from the start of an auto-camera move until its zoom tween completes and
    /// OnComplateCameraMove runs.
    /// </summary>
    private bool setAutoCameraRunning = false;
    public bool GetSetAutoCameraStatus()
    {
        return setAutoCameraRunning;
    }
    public IEnumerator SetAutoCamera()
    {
        // Collects each occupied slot index once, from both the Spine character list and the
        // regular character list; the loop runs to the length of the longer list and checks each
        // list's bounds.
        List<int> indexPostions = new List<int>();
        int maxCharaList = Mathf.Max(stage.CharactersSpineOnStage.Count, stage.CharactersOnStage.Count);
        for (int i = 0; i < maxCharaList; i++)
        {
            if(i < stage.CharactersSpineOnStage.Count)
            {
                CharacterSpine cs = stage.CharactersSpineOnStage[i];
                int indexPost = stage.GetIndexPosition(cs.SpineState.position.name);
                if(!indexPostions.Contains(indexPost)) indexPostions.Add(indexPost);
            }

            if(i < stage.CharactersOnStage.Count)
            {
                Character c = stage.CharactersOnStage[i];
                int indexPost = stage.GetIndexPosition(c.State.position.name);
                if(!indexPostions.Contains(indexPost)) indexPostions.Add(indexPost);
            }
        }
        // Waits one frame before sorting and moving the camera.
        yield return null;
        indexPostions.Sort();
        int charaCount = indexPostions.Count;
        // With no characters on stage the flag stays false and the camera is not moved.
        if(charaCount>0)
        {
            setAutoCameraRunning = true;
            if (charaCount == 1)
            {
                // Vector3.zero converts to the Vector2 offset parameter and is unused because
                // useCustomOffset is false; the callback clears the running flag when the zoom
                // ends.
                ZoomToChara(stage.Positions[indexPostions[0]].name, false, Vector3.zero, cameraDefaultTweenTime, true, OnComplateCameraMove);
            }
            else if (charaCount == 2)
            {
                
                //  ###    ###    ### 
                //  # 1 #  # 1 #  * 2 * //Zoom
                //  ###    ###    ###

                //Two Character
                //0 = OffscreenLeft|1 = Left (B)|2 = MiddleLeft|3 = Middle|4 = MiddleRight|5 = Right(B)|6 =OffscreenRight
                TG_CameraManager.CameraState cameraState;
                // Sorted indexes choose the view. Example: slots 1 and 2 both lie below 3 and
                // slots 4 and 5 both lie above 3, giving Zoom; slots 2 and 4 also give Zoom; slots
                // 1 and 5 or any pair including 3 give NormalView.
                if ((( indexPostions[0] > 3 && indexPostions[1] > 3 || (indexPostions[0] < 3 && indexPostions[1] < 3) || (indexPostions[0] == 2 && indexPostions[1] == 4))))
                {
                    cameraState = TG_CameraManager.CameraState.Zoom;
                }
                else{
                    cameraState = TG_CameraManager.CameraState.NormalView;
                }
                // The camera is centred between the leftmost and rightmost occupied slots.
                // Example: slot x -2 and 2 give x 0; the height is the start height.
                float myX = (this.stage.Positions[indexPostions[0]].localPosition.x + this.stage.Positions[indexPostions[charaCount - 1]].localPosition.x) / 2f;
                Vector3 position = new Vector3(myX, this.startPos.y, -10f);
                float zoomPerspective;
                if(cameraState != CameraState.StartingPos)
                {
                    if (this.gameCamera.orthographic)
                    {
                        zoomPerspective = cameraState == CameraState.Zoom ? this.zoomOrthographicDefautValue : this.normalOrthographicDefautValue;
                    }
                    else
                    {
                        zoomPerspective = cameraState == CameraState.Zoom ? this.zoomPerspectiveDefautValue : this.normalPerspectiveDefautValue;
                    }
                }
                else
                {
                    if(this.gameCamera.orthographic)
                    {
                        zoomPerspective = this.normalOrthographicDefautValue;
                    }
                    else 
                    {
                        zoomPerspective = this.normalPerspectiveDefautValue;
                    }
                }
                // The slot offset is disabled and the view is already centred, so the camera moves
                // straight to the midpoint.
                MoveAndZoom(cameraState,position, zoomPerspective, cameraDefaultTweenTime,false,false,OnComplateCameraMove);
            }
            else if(charaCount == 3)
            {
                // ###    ###     ###
                // # 1 #  * 2 *   * 3 * //Zoom
                // ###    ###     ###

                //1 = Left|2 = MiddleLeft|3 = Middle|4 = MiddleRight|5 = Right
                TG_CameraManager.CameraState cameraState;
                // Only the sets 1, 2, 4 and 2, 4, 5 zoom in; any other three slots use the normal
                // view.
                if (((indexPostions[0] == 1 && indexPostions[1] == 2 && indexPostions[2] == 4) || (indexPostions[0] == 2 && indexPostions[1] == 4 && indexPostions[2] == 5)))
                {
                    cameraState = TG_CameraManager.CameraState.Zoom;
                }
                else
                {
                    cameraState = TG_CameraManager.CameraState.NormalView;
                }
                float myX = (this.stage.Positions[indexPostions[0]].localPosition.x + this.stage.Positions[indexPostions[charaCount - 1]].localPosition.x) / 2f;
                Vector3 position = new Vector3(myX, this.startPos.y, -10f);
                float zoomPerspective;
                if(cameraState != CameraState.StartingPos)
                {
                    if (this.gameCamera.orthographic)
                    {
                        zoomPerspective = cameraState == CameraState.Zoom ? this.zoomOrthographicDefautValue : this.normalOrthographicDefautValue;
                    }
                    else
                    {
                        zoomPerspective = cameraState == CameraState.Zoom ? this.zoomPerspectiveDefautValue : this.normalPerspectiveDefautValue;
                    }
                }
                else
                {
                    if(this.gameCamera.orthographic)
                    {
                        zoomPerspective = this.normalOrthographicDefautValue;
                    }
                    else 
                    {
                        zoomPerspective = this.normalPerspectiveDefautValue;
                    }
                }
                MoveAndZoom(cameraState,position, zoomPerspective, cameraDefaultTweenTime,false,false,OnComplateCameraMove);
            }
            else
            {
                // Four or more characters use StartingPos, so MoveAndZoom returns to the start
                // view and the midpoint and size computed below are not applied.
                CameraState cameraState = CameraState.StartingPos;
                float myX = (this.stage.Positions[indexPostions[0]].localPosition.x + this.stage.Positions[indexPostions[charaCount - 1]].localPosition.x) / 2f;
                Vector3 position = new Vector3(myX, this.startPos.y, -10f);
                float zoomPerspective;
                if(cameraState != CameraState.StartingPos)
                {
                    if (this.gameCamera.orthographic)
                    {
                        zoomPerspective = cameraState == CameraState.Zoom ? this.zoomOrthographicDefautValue : this.normalOrthographicDefautValue;
                    }
                    else
                    {
                        zoomPerspective = cameraState == CameraState.Zoom ? this.zoomPerspectiveDefautValue : this.normalPerspectiveDefautValue;
                    }
                }
                else
                {
                    if(this.gameCamera.orthographic)
                    {
                        zoomPerspective = this.normalOrthographicDefautValue;
                    }
                    else 
                    {
                        zoomPerspective = this.normalPerspectiveDefautValue;
                    }
                }
                MoveAndZoom(cameraState,position, zoomPerspective, cameraDefaultTweenTime,false,false,OnComplateCameraMove);
            }
        }
    }
    /// <summary>
    /// Passed as the completion callback to the auto-camera moves; GetSetAutoCameraStatus then
    /// reports false.
    /// </summary>
    public void OnComplateCameraMove()
    {
        setAutoCameraRunning = false;
    }

    /// <summary>
    /// Matches names with spaces removed from both sides, so "Middle Left" finds a slot named
    /// "MiddleLeft". Returns the slot's world position, or Vector3.zero when no slot matches.
    /// </summary>
    public Vector3 GetCameraPosition(string position)
    {
        Vector3 cameraPosition = Vector3.zero;
        for (int i = 0; i < stage.Positions.Count; i++)
        {
            if (position.Replace(" ", "") == stage.Positions[i].name.Replace(" ", ""))
            {
                return stage.Positions[i].position;
            }
        }
        return cameraPosition;
    }
    #endregion
}
