/*
 * Stores the active map element's grid state through a database connector, with typed properties
 * read and written by field name. Initializer must run first: it clears the cached instance, keeps
 * the connector and registers the field schema under ROOT_KEY. Get and Create check for a missing
 * connector, but the other static members use it directly. GridPosition wraps GridX and GridY. The
 * two hit tests treat the stored position as the element's corner with the largest coordinates, so
 * the footprint extends toward smaller x and y, with width and height swapped when Direction is
 * FLIPPED.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;
using System.Collections;

namespace Jalsato.Service.Eden
{
    public class PresentationActiveMapElementModel : Model
    {
        static private AnimalDatabaseConnector sConnector = null;
        /// <summary>
        /// Maps each field name to its type; each property below reads and writes through one of
        /// these names.
        /// </summary>
        static private Dictionary<string, Type> sFields = null;

        static private PresentationActiveMapElementModel sInstance = null;

        public readonly static string ROOT_KEY = "Presentation.ActiveMapElement";
        static public void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Clearing the cache makes the next Get fetch from the new connector.
            sInstance = null;
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>() {
        {"InstanceId", typeof(Int64)},
        {"Type", typeof(int)},
        {"GridX", typeof(int)},
        {"GridY", typeof(int)},
        {"SizeX", typeof(int)},
        {"SizeY", typeof(int)},
        {"Direction", typeof(int)},
        {"Color", typeof(int)},
        {"Arrow", typeof(bool)},
        {"IsDragging", typeof(bool)},
};

            sConnector.RegisterModel<PresentationActiveMapElementModel>(ROOT_KEY, new string[1]);
        }

        public override string RootIdentifier { get { return ROOT_KEY; } }
        static public ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        static public bool TableExists { get { return sConnector.TableExists<PresentationActiveMapElementModel>(); } }
        static public void NotifyAll()
        {
            sConnector.NotifyAll<PresentationActiveMapElementModel>();
        }

        static public void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationActiveMapElementModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public Int64 InstanceId
        {
            get { return getData<Int64>("InstanceId"); }
            set { setData("InstanceId", value); }
        }
        public int Type
        {
            get { return getData<int>("Type"); }
            set { setData("Type", value); }
        }
        public int GridX
        {
            get { return getData<int>("GridX"); }
            set { setData("GridX", value); }
        }
        public int GridY
        {
            get { return getData<int>("GridY"); }
            set { setData("GridY", value); }
        }
        public int SizeX
        {
            get { return getData<int>("SizeX"); }
            set { setData("SizeX", value); }
        }
        public int SizeY
        {
            get { return getData<int>("SizeY"); }
            set { setData("SizeY", value); }
        }
        public int Direction
        {
            get { return getData<int>("Direction"); }
            set { setData("Direction", value); }
        }
        public int Color
        {
            get { return getData<int>("Color"); }
            set { setData("Color", value); }
        }
        public bool Arrow
        {
            get { return getData<bool>("Arrow"); }
            set { setData("Arrow", value); }
        }
        public bool IsDragging//ドラッグ中ならtrue
        {
            get { return getData<bool>("IsDragging"); }
            set { setData("IsDragging", value); }
        }

        static public PresentationActiveMapElementModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                // A cached instance is reused only when creation is allowed; Get(false) always
                // asks the connector again and replaces the cache with whatever it returns.
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationActiveMapElementModel>(pCreateIfNotExisting);
                }
            }
            // With no connector this returns the cached value, which is null before any successful
            // Get.
            return sInstance;
        }

        static public PresentationActiveMapElementModel Create()
        {
            if (sConnector == null)
            {
                // Returns null instead of failing when Initializer has not supplied a connector.
                return null;
            }

            return sConnector.Create<PresentationActiveMapElementModel>();
        }


        public GridPosition GridPosition
        {
            get
            {
                // Builds a new GridPosition on each read; setting it writes both coordinates.
                return new GridPosition(GridX, GridY);
            }
            set
            {
                GridX = value.x;
                GridY = value.y;
            }
        }

        public bool
            CheckIfGridPositionInside(GridPosition pos)
        {
            int sizeX, sizeY;
            // FLIPPED swaps the extents, so SizeY runs along x and SizeX along y.
            if (Direction == (int)MapElement.DirectionType.FLIPPED)
            {
                sizeX = SizeY;
                sizeY = SizeX;
            }
            else
            {
                sizeX = SizeX;
                sizeY = SizeY;
            }
            // The range excludes the low end. Example: GridX 5 with a size of 2 along x covers x =
            // 4 and 5 only.
            return (
                pos.x > GridX - sizeX && pos.x <= GridX &&
                pos.y > GridY - sizeY && pos.y <= GridY);
        }
        // サイズを考慮に入れて指定の位置に置けるか判定
        public bool
            IsInside(GridPosition pos, int width = 1, int height = 1, MapElement.DirectionType direction = MapElement.DirectionType.DEFAULT)
        {
            // Footprint of the candidate, swapped for FLIPPED the same way as the element's own
            // size.
            int sizeX = width;
            int sizeY = height;
            if (direction == MapElement.DirectionType.FLIPPED)
            {
                sizeX = height;
                sizeY = width;
            }
            // Walks every cell of the candidate's footprint toward smaller coordinates. Example:
            // pos (3,3), width 2, height 1 checks (3,3) and (2,3). It returns true at the first
            // cell inside this element. A width or height of 0 or less checks no cell and returns
            // false.
            for (int x = pos.x; x > pos.x - sizeX; x--)
            {
                for (int y = pos.y; y > pos.y - sizeY; y--)
                {
                    if (CheckIfGridPositionInside(new GridPosition(x, y)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
