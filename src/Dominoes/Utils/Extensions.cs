using System;
using UnityEngine;

namespace Dominoes.Utils
{
    /// <summary>
    /// Extension methods on engine and array types used by the game.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Moves the pivot while the rect stays where it is on screen, so position ends up at the
        /// new pivot. Rotation and scale are taken into account through the world corners.
        /// </summary>
        public static void SetPivot(this RectTransform rectTransform, Vector2 pivot)
        {
            var corners = new Vector3[4];
            // Bottom-left, top-left, top-right, bottom-right.
            rectTransform.GetWorldCorners(corners);
            Vector3 newPosition = corners[0] + (corners[3] - corners[0]) * pivot.x + (corners[1] - corners[0]) * pivot.y;
            rectTransform.pivot = pivot;
            rectTransform.position = newPosition;
        }

        /// <summary>
        /// Index of the first element that matches, or -1 when none does.
        /// </summary>
        public static int FindIndex<T>(this T[] array, Predicate<T> match)
        {
            return Array.FindIndex(array, match);
        }
    }
}
