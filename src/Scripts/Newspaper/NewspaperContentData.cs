/*
 * Serializable data bundle that pairs a newspaper layout with three term strings and an image.
 */
using UnityEngine;

[System.Serializable]
public class NewspaperContentData {
    public TG_NewspaperContent newspaperLayout;
    public string headlineNewsTerms;
    public string bigNewsTerms;
    public string smallNewsTerms;
    public Sprite newspaperImage;
}
