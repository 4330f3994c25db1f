// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string textValue = "";

        public virtual string text
        {
            get => textValue;
            set => textValue = value ?? "";
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
