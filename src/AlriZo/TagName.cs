/*
 * Four string constants naming tags for a title, a URL, an image link and content.
 */
using UnityEngine;

namespace AlriZo
{
    public class TagName
    {
        public const string TITLE = "Title";
        public const string URL = "URL";
        public const string IMAGE_LINK = "ImageLink";
        public const string CONTENT = "Content";
    }
}
