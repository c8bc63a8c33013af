/*
 * Tile object component that stores the raw horizontal and vertical flip flags and the tile's
 * final width and height after scaling and transforms.
 */
using System;
using UnityEngine;

namespace Tiled2Unity
{
    public class TileObject : TmxObject
    {
        [Header("Tmx Tile Object Properties (Raw Data)")]
        public bool TmxFlippingHorizontal;
        public bool TmxFlippingVertical;

        [Header("Tile Object Properties")]
        [Tooltip("Imported Tile Width (after scaling and transforms applied)")]
        public float TileWidth;

        [Tooltip("Imported Tile Height (after scaling and transforms applied)")]
        public float TileHeight;
    }
}
