/*
 * Registers five prefab factories with Engine, each under one of the path constants, and builds
 * their UI hierarchies when called. Every factory starts from Sized, which makes a centre-anchored
 * RectTransform of a fixed pixel size, then adds components and passes child objects into them
 * with Set. The board tile and the hand tile share Tile, which adds the 3D-effect layers and two
 * TileSide halves built by Side. The two differ only in the Interactable the hand tile gets, while
 * the opponent's tile and the substitute tile are bare Images.
 */
using Dominoes.Board;
using Dominoes.Gameplay;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    /// <summary>
    /// The game's prefabs as the editor would have saved them, registered under the Resources paths
    /// GameData.json names: the board tile, the hand tile, the opponent's face-down tile, the
    /// flying point and the substitute tile.
    /// </summary>
    public static class Prefabs
    {
        public const string BoardTile = "Prefabs/Tile";
        public const string HandTile = "Prefabs/InteractableTile";
        public const string OpponentTile = "Prefabs/TileInOpponentHand";
        public const string FlyingPoint = "Prefabs/FlyingPoint";
        public const string SubstituteTile = "Prefabs/SubstituteTile";

        /// <summary>A tile is one pip square wide and two long, in canvas pixels.</summary>
        public static readonly Vector2 TileSize = new Vector2(100f, 200f);

        public static void Register()
        {
            // Both tiles come from one builder; only the bool decides whether an Interactable is
            // added and handed to the Tile.
            Engine.CreatePrefab(BoardTile, () => Tile("Tile", false));
            Engine.CreatePrefab(HandTile, () => Tile("InteractableTile", true));
            Engine.CreatePrefab(OpponentTile, () =>
            {
                // At 60x120 the face-down tile is 0.6 of TileSize, and it carries no Tile
                // component, so it holds no pip values.
                var root = Sized("TileInOpponentHand", new Vector2(60f, 120f));
                root.gameObject.AddComponent<Image>();
                return root.gameObject;
            });
            Engine.CreatePrefab(FlyingPoint, () =>
            {
                var root = Sized("FlyingPoint", new Vector2(160f, 80f));
                // Inside this class the name FlyingPoint means the path constant, so global:: is
                // needed to reach the component type.
                var point = root.gameObject.AddComponent<global::FlyingPoint>();
                Set(point, "rect", root, "pointsText", Text(root, "Points", ""));
                return root.gameObject;
            });
            Engine.CreatePrefab(SubstituteTile, () =>
            {
                var root = Sized("SubstituteTile", TileSize);
                root.gameObject.AddComponent<Image>();
                return root.gameObject;
            });
        }

        private static RectTransform Sized(string name, Vector2 size)
        {
            var rect = (RectTransform)Root(name, true).transform;
            // With anchors and pivot at the same centre point, sizeDelta is the rect's full size,
            // so the tile is exactly TileSize pixels.
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0.5f, 0.5f);
            rect.sizeDelta = size;
            return rect;
        }

        /// <summary>
        /// Shadow and background layers (the 3D effect), the face, and the two halves: top above,
        /// bottom below, each with its pips, highlight, particles and hint point.
        /// </summary>
        private static GameObject Tile(string name, bool interactable)
        {
            var root = Sized(name, TileSize);
            var shadow = Image(root, "Shadow");
            var bg = Image(root, "Bg");
            var main = Image(root, "Main");
            var effects = root.gameObject.AddComponent<Tile3DEffects>();
            // The effect component is given the Bg and Shadow rects plus the root; it is created
            // before the Tile so the Tile can receive it in the next Set.
            Set(effects, "bg", (RectTransform)bg.transform, "shadow", (RectTransform)shadow.transform, "effectParent", root);
            var tile = root.gameObject.AddComponent<Tile>();
            Set(tile,
                "rectTransform", root,
                "bgImg", bg,
                "mainImg", main,
                "topTileSide", Side(root, TileSideTypeEnum.Top),
                "botTileSide", Side(root, TileSideTypeEnum.Bot),
                "effect3D", effects);
            if (interactable)
            {
                Set(tile, "interactable", root.gameObject.AddComponent<Interactable>());
            }
            return root.gameObject;
        }

        private static TileSide Side(Transform tile, TileSideTypeEnum type)
        {
            var rect = Ui(type.ToString(), tile);
            bool top = type == TileSideTypeEnum.Top;
            // Full width, and the upper or lower half in height: on a 100x200 tile each half is a
            // 100x100 square when its offsets are zero.
            rect.anchorMin = new Vector2(0f, top ? 0.5f : 0f);
            rect.anchorMax = new Vector2(1f, top ? 1f : 0.5f);
            var side = rect.gameObject.AddComponent<TileSide>();
            var highlight = Image(rect, "Highlight");
            // Yellow with zero alpha, so the highlight is invisible until its alpha is raised.
            highlight.color = new Color(1f, 1f, 0f, 0f);
            var particle = Ui("Particle", rect).gameObject.AddComponent<ParticleSystem>();
            // The main module is a struct, but setting duration through this copy still changes
            // the particle system.
            var main = particle.main;
            main.duration = 2f;
            var hint = Ui("HintPoint", rect, false).gameObject.AddComponent<HintPoint>();
            Set(hint, "pointsText", Text(hint.transform, "Points", ""));
            Set(side,
                "type", type,
                "image", Image(rect, "Pips"),
                "highLightImg", highlight,
                "particle", particle,
                "hintPoint", hint);
            return side;
        }
    }
}
