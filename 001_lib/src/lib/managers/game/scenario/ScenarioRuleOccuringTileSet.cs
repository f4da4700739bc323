/*
 * For one board index, after tile creation, fills every tile with a tile type drawn by weight from
 * Samples. With AffectedTileLayer -1 it writes board.Tiles directly. Otherwise it first
 * initializes that layer at the board's current bounds and writes the layer's tiles, also copying
 * into board.Tiles when the layer is 0.
 */
using LORDELOR.common;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleOccuringTileSet : ScenarioRule {
        public class TileSetSample {
            public int TileTypeIndex;
            public int Tokens;

            public TileSetSample(int tileTypeIndex, int tokens) {
                TileTypeIndex = tileTypeIndex;
                Tokens = tokens;
            }
        }

        public List<TileSetSample> Samples;
        public int AffectedTileLayer;

        public ScenarioRuleOccuringTileSet(int boardIndex, List<TileSetSample> samples) : base(ScenarioRuleType.TileSet, boardIndex, boardIndex, false) {
            Samples = samples;
            AffectedTileLayer = -1;
        }
        public ScenarioRuleOccuringTileSet(int boardIndex, List<TileSetSample> samples, int affectedTileLayer)  : base(ScenarioRuleType.TileSet, boardIndex, boardIndex, false) {
            Samples = samples;
            AffectedTileLayer = affectedTileLayer;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            if(AffectedTileLayer != -1) {
                board.initializeTileLayers(AffectedTileLayer, board.BoundsX, board.BoundsY);
            }
            // Weights keep the order of Samples, so a sampled position maps straight back to a
            // sample.
            int[] tokens = new int[Samples.Count];
            for (int i = 0; i < tokens.Length; i++) {
                tokens[i] = Samples[i].Tokens;
            }
            // Runs over board.Tiles.Count, so a layer write expects the layer to hold at least
            // that many tiles.
            for (int i = 0; i < board.Tiles.Count; i++) {
                if(AffectedTileLayer == -1) {
                    board.Tiles[i].TileTypeIndex = sampleTileType(tokens);
                } else {
                    board.TileLayers[AffectedTileLayer].Tiles[i].TileTypeIndex = sampleTileType(tokens);
                    // Layer 0 mirrors the main tile list, so both end up with the same sampled
                    // type; other layers leave board.Tiles untouched.
                    if (AffectedTileLayer == 0) {
                        board.Tiles[i].TileTypeIndex = board.TileLayers[AffectedTileLayer].Tiles[i].TileTypeIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Sampling passes only the weight array, with no generator.
        /// </summary>
        private int sampleTileType(int[] tokens) {
            return Samples[UtilRandom.sample(tokens)].TileTypeIndex;
        }
    }
}
