/*
 * Maps integer map cells to world points on a diamond-shaped grid and back;
 * GridPositionFromHitPoint inverts ToPosition and rejects cells outside the active island's size.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public struct GridPosition
    {
        public readonly static float MAP_GRID_WIDTH = 0.2f;
        public readonly static float MAP_GRID_HEIGHT = 0.08075f;
        public readonly static float MAP_GRID_Z_MARGIN = 0.1f;

        public readonly static float MAP_GRID_Z_MAX = MAP_GRID_Z_MARGIN * 200.0f;

        public int x;
        public int y;

        public GridPosition(int gridX, int gridY)
        {
            x = gridX;
            y = gridY;
        }

        public static bool GridPositionFromHitPoint(Vector3 position, out GridPosition gridPos)
        {
            MasterIslandModel mim = MasterIslandModel.Get( EdenUserModel.Get().ActiveIslandId );

            // Inverts ToPosition. For cell (1,0), whose point is (0.2, -0.08075), x = ceil((1 + 1)
            // / 2) = 1 and y = ceil((-1 + 1) / 2) = 0.
            gridPos.x = Mathf.CeilToInt((-(position.y / MAP_GRID_HEIGHT) + position.x / MAP_GRID_WIDTH) / 2.0f);
            gridPos.y = Mathf.CeilToInt((-(position.x / MAP_GRID_WIDTH) - position.y / MAP_GRID_HEIGHT) / 2.0f);

            // gridPos is filled before this check, so callers still receive the computed cell when
            // false is returned for an off-island point.
            if (   gridPos.x < 0
                || gridPos.x > mim.SizeX - 1
                || gridPos.y < 0
                || gridPos.y > mim.SizeY - 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public Vector3 ToPosition()
        {
            // Screen x grows with x - y, while screen y and z both fall as x + y grows.
            return new Vector3(-(float)(y - x) * MAP_GRID_WIDTH,
                               -(float)(y + x) * MAP_GRID_HEIGHT,
                               -(float)(y + x) * MAP_GRID_Z_MARGIN);
        }

        public Vector3 ToCenterPosition()
        {
            Vector3 pos = this.ToPosition();
            pos.y += MAP_GRID_HEIGHT;
            return pos; 
        }

        public bool Equals(GridPosition gp)
        {
            return this.x == gp.x && this.y == gp.y;
        }

        public override string ToString()
        {
            return string.Format ("({0},{1})", x, y);
        }
    }
}
