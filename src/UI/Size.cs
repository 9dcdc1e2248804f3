namespace Belsavel.UI
{
    /// <summary>A width and height in UI units (collection cells).</summary>
    public struct Size
    {
        public float width;
        public float height;

        public Size(float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
