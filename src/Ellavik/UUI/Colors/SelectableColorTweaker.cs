/*
 * Drives a Selectable's normal, highlighted, pressed and disabled colors from four color keys. It
 * keeps a copy of the target's ColorBlock, edits that copy on full or single-key updates, and
 * writes the whole block back to the Selectable each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.UUI.Colors
{
    [RequireComponent(typeof(Selectable))]
    [ExecuteInEditMode]
    public class SelectableColorTweaker : ColorTweaker<Selectable>
    {
        #region Field(s)

        [SerializeField]
        private ColorKey normalColor;
        [SerializeField]
        private ColorKey highlightedColor;
        [SerializeField]
        private ColorKey pressedColor;
        [SerializeField]
        private ColorKey disabledColor;

        private ColorKey[] keys;
        private ColorBlock selectableColorBlock;

        #endregion
        #region Method(s)

        private void OnEnable()
        {
            // Starting from the target's current block keeps its other settings, such as fade
            // duration and color multiplier, when colors are written back.
            selectableColorBlock = TweakerTarget.colors;
        }

        public override void UpdateColors(ColorBroker broker)
        {
            selectableColorBlock.normalColor = broker[normalColor];
            selectableColorBlock.highlightedColor = broker[highlightedColor];
            selectableColorBlock.pressedColor = broker[pressedColor];
            selectableColorBlock.disabledColor = broker[disabledColor];
            // ColorBlock is a struct, so changes reach the Selectable only when the whole block is
            // assigned back.
            TweakerTarget.colors = selectableColorBlock;
        }

        public override void UpdateColor(ColorKey key, Color color)
        {
            if (key == normalColor)
            {
                selectableColorBlock.normalColor = color;
            }

            else if (key == highlightedColor)
            {
                selectableColorBlock.highlightedColor = color;
            }

            else if (key == pressedColor)
            {
                selectableColorBlock.pressedColor = color;
            }

            else if (key == disabledColor)
            {
                selectableColorBlock.disabledColor = color;
            }

            // Runs even when key matches none of the four slots, which rewrites the block
            // unchanged.
            TweakerTarget.colors = selectableColorBlock;
        }

        public override IEnumerable<ColorKey> GetKeys()
        {
            return keys ?? (keys = new[] { normalColor, highlightedColor, pressedColor, disabledColor });
        }

        #endregion
    }
}
