using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading art into images by file name. Global, as some views call it without importing
/// Belsavel.UI.
/// </summary>
public static class ImageExtensions
{
    /// <summary>
    /// Puts the sprite named by the file ("icon_coin_small.png") on the image; an empty name clears
    /// it.
    /// </summary>
    public static void AsyncLoadSprite(this Image image, string fileName)
    {
        image.sprite = string.IsNullOrEmpty(fileName) ? null : Resources.Load<Sprite>(Path.ChangeExtension(fileName, null));
    }
}
