// Stand-in for Unity's UI Image.
namespace UnityEngine.UI
{
    /// <summary>
    /// Holds a sprite only; unlike Unity's Image, setting it redraws nothing.
    /// </summary>
    public class Image : Graphic
    {
        [SerializeField] private Sprite spriteValue;

        public Sprite sprite
        {
            get => spriteValue;
            set => spriteValue = value;
        }
    }
}
