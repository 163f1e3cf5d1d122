/*
 * Readme asset holding a title, an icon and sections of heading, text, link text and URL.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
#pragma warning disable 649
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;
#pragma warning restore 649

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
