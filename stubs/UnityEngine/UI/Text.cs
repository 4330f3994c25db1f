// Stand-in for Unity's UI Text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string textValue = "";

        public virtual string text
        {
            get => textValue;
            set => textValue = value ?? "";
        }
    }
}
