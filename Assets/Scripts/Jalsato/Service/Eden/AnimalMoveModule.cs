/*
 * Answers occupancy questions about animals that are moving on the grid. Each AnimalMoveModel
 * covers a Width by Height block at both its From cell and its To cell, so an animal blocks both
 * ends of its move. Each block is anchored at its largest x and y. The rectangle overload tests a
 * whole footprint. The point overload turns a world position into a grid cell and reports which
 * animal is there. Placeable is the inverse of the single-cell test.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden {
    public class AnimalMoveModule : Jalsato.Ville.Module {
        public AnimalMoveModule() {
        }

        /// <summary>
        /// Scans the footprint from (x, y) toward smaller coordinates: with x 4 and width 2 it
        /// checks columns 4 and 3. Models whose Id equals ignoreId are skipped.
        /// </summary>
        public bool Exists(int x, int y, int width, int height,
            long ignoreId = 0) {
            for (int _x = x; _x > x - width; _x--) {
                for (int _y = y; _y > y - height; _y--) {
                    // Find() runs again for every cell, so cost grows with width times height
                    // times the number of moving animals.
                    foreach (AnimalMoveModel model in AnimalMoveModel.Find()) {
                        if (model.Id == ignoreId) {
                            continue;
                        }
                        // A cell is covered when From.x - Width < _x <= From.x, and the same holds
                        // for y. For From (5, 5) with Width 2 and Height 1, the covered cells are
                        // (5, 5) and (4, 5).
                        if (model.From.x >= _x) {
                            if (_x > model.From.x - model.Width) {
                                if (model.From.y >= _y) {
                                    if (_y > model.From.y - model.Height) {
                                        return true;
                                    }
                                }
                            }
                        }
                        // The same test is repeated at the destination block.
                        if (model.To.x >= _x) {
                            if (_x > model.To.x - model.Width) {
                                if (model.To.y >= _y) {
                                    if (_y > model.To.y - model.Height) {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool Exists(Vector3 position, out long instanceId) {
            instanceId = 0;
            GridPosition pos;
            // A position off the grid returns false with instanceId left at 0.
            if (!GridPosition.GridPositionFromHitPoint(position, out pos)) {
                return false;
            }
            int x = pos.x;
            int y = pos.y;
            foreach (AnimalMoveModel model in AnimalMoveModel.Find()) {
                if (model.From.x >= x) {
                    if (x > model.From.x - model.Width) {
                        if (model.From.y >= y) {
                            if (y > model.From.y - model.Height) {
                                // When blocks overlap, the first match in Find order wins.
                                instanceId = model.Id;
                                return true;
                            }
                        }
                    }
                }
                if (model.To.x >= x) {
                    if (x > model.To.x - model.Width) {
                        if (model.To.y >= y) {
                            if (y > model.To.y - model.Height) {
                                instanceId = model.Id;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when no moving animal covers the cell at either end. It takes a grid
        /// cell directly and skips no animal.
        /// </summary>
        public bool Placeable(GridPosition pos) {
            int x = pos.x;
            int y = pos.y;
            foreach (AnimalMoveModel model in AnimalMoveModel.Find()) {
                if (model.From.x >= x) {
                    if (x > model.From.x - model.Width) {
                        if (model.From.y >= y) {
                            if (y > model.From.y - model.Height) {
                                return false;
                            }
                        }
                    }
                }
                if (model.To.x >= x) {
                    if (x > model.To.x - model.Width) {
                        if (model.To.y >= y) {
                            if (y > model.To.y - model.Height) {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
} // Jalsato.Service.Eden
