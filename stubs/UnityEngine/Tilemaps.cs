// Stand-in for Unity's tilemaps (UnityEngine.Tilemaps), not Unity's code: one tile per cell, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class Tile : ScriptableObject
    {
        public Sprite sprite;
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, Tile> tiles = new Dictionary<Vector3Int, Tile>();

        public void SetTile(Vector3Int position, Tile tile)
        {
            tiles[position] = tile;
        }

        /// <summary>
        /// Returns Tile here; Unity's Tilemap.GetTile returns TileBase, which callers must cast.
        /// </summary>
        public Tile GetTile(Vector3Int position)
        {
            return tiles.GetValueOrDefault(position);
        }
    }
}
