/*
 * Holds shared game settings as a ScriptableObject loaded lazily from Resources under the name
 * GameData on first use of Instance. It carries tile pip sprites, tile prefabs, per-difficulty AI
 * scoring weights, a default board structure value and the tile placement animation time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dominoes.Board;

namespace Dominoes
{
    public class GameData : ScriptableObject
    {
        static GameData instance;
        public static GameData Instance
        {
            get
            {
                // If no asset is found, instance stays null and the next access tries to load it
                // again.
                if (instance == null)
                {
                    instance = Resources.Load<GameData>("GameData");
                }

                return instance;
            }
        }

        public List<Sprite> tilePipsSprites;

        public Tile tilePrefab;
        public Tile interatableTilePrefab;
        public GameObject substituteTile;
        public GameObject tileInOpponentHandPrefab;

        [Serializable]
        public class AIPlayerCoefs
        {
            public int pointsForTile;
            public int canAIPutTile;
            public int canPlayerPutTile;
            public int isTileDouble;
            public int playerDrewTile;
            public int winIfBlock;
            public int mugginsPoints;
        }
        public AIPlayerCoefs easyBot = new AIPlayerCoefs();
        public AIPlayerCoefs mediumBot = new AIPlayerCoefs();
        public AIPlayerCoefs hardBot = new AIPlayerCoefs();

        [Space]
        public int DefaultBoardStructureMultipleOfN = 3;

        [SerializeField] float putAnimationTime = 0.2f;
        public float PutAnimationTime { get { return putAnimationTime; } }
    }
}
