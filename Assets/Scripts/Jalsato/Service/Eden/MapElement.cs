/*
 * Base for map objects drawn with an LWF animation. Subclasses create mRoot and mLwf and implement
 * Update to copy their presentation model onto them. It offers the shared steps they use:
 * placement facing the camera, flipping by direction, an active flag, and image size and offset
 * read from the animation's image object, with fixed fallbacks. ExistPresentationModel checks
 * whether a model of a given type still exists, and DetachLwfObject hands the animation to a
 * caller.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * マップに配置されるオブジェクトのスーパークラス
	 */
	public abstract class MapElement
	{

	    /// <summary>
	    /// NORMAL and EAST_WEST are aliases of DEFAULT and FLIPPED; FLIPPED mirrors x.
	    /// </summary>
	    public enum DirectionType
	    {
	        DEFAULT = 0,
	        FLIPPED = 1,
	        NORMAL = DEFAULT, EAST_WEST = FLIPPED
	    }

	    protected GameObject mRoot;
	    protected LwfBase mLwf;
	    protected long mInstanceId;
	    /// <summary>
	    /// The last facing applied. applyDirection compares against it to skip unchanged values.
	    /// </summary>
	    protected DirectionType mDirection;
	    public abstract void Update();

	    protected string mResourceIdentifier = string.Empty;

	    //画像の基本の大きさ。画像が取得できない場合はコレを返す
	    private static readonly float DEFAULT_IMAGE_SIZE = 0.2f;

	    /// <summary>
	    /// The parent is not used here; subclasses attach their own roots.
	    /// </summary>
	    public MapElement(long pInstanceId, GameObject pParentObject = null) {
	        mInstanceId = pInstanceId;
	    }

	    public LwfBase Lwf { get { return this.mLwf; } }

	    public void SetActive(bool pActive)
	    {
	        // No-op until a subclass has created mLwf. The flag is written to IsBlink.
	        if (this.mLwf != null)
	        {
	            this.mLwf.IsBlink = pActive;
	        }
	    }

	    public virtual void Destroy()
	    {
	        if (mRoot != null)
	        {
	            UnityEngine.Object.Destroy(mRoot);
	        }
	    }

	    public Vector2 GetImageSize()
	    {
	        // The image object's pixel size is multiplied by PIXEL_HEIGHT_TO_WORLD. When the
	        // object is not found, both sides fall back to 0.2.
	        var itemData = LwfProgramObjectUtility.GetProgramObjectData(this.mLwf, "image");
	        if (itemData != null)
	        {
	            float width = itemData.width * LwfBase.PIXEL_HEIGHT_TO_WORLD;
	            float height = itemData.height * LwfBase.PIXEL_HEIGHT_TO_WORLD;
	            return new Vector2(width, height);
	        }
	        else
	        {
	            return new Vector2(DEFAULT_IMAGE_SIZE, DEFAULT_IMAGE_SIZE);
	        }
	    }

	    public Vector2 GetImageOffset(bool isFlipped)
	    {
	        var itemData = LwfProgramObjectUtility.GetProgramObjectData(this.mLwf, "image");
	        if (itemData != null)
	        {
	            object translateData = LwfProgramObjectUtility.GetMatrix(this.mLwf, itemData);
	            if (translateData is LWF.Translate)
	            {
	                LWF.Translate t = (LWF.Translate)translateData;
	                // x is the image's horizontal centre and y its bottom edge, negated. With
	                // translateX -50 and width 100, x is 0; with translateY -120 and height 100, y
	                // is 20 times the scale. Flipping mirrors only x.
	                float x = (t.translateX + (itemData.width / 2f)) * LwfBase.PIXEL_HEIGHT_TO_WORLD;
	                float y = (-(t.translateY + itemData.height)) * LwfBase.PIXEL_HEIGHT_TO_WORLD;
	                if (isFlipped)
	                {
	                    return new Vector2(-x, y);
	                }
	                else
	                {
	                    return new Vector2(x, y);
	                }
	            }
	        }
	        float DEFAULT_IMAGE_OFFSET = DEFAULT_IMAGE_SIZE / 2;
	        return new Vector2(0f, DEFAULT_IMAGE_OFFSET);
	    }

	    public float Height()
	    {
	        var itemData = LwfProgramObjectUtility.GetProgramObjectData(this.mLwf, "image");
	        if (itemData != null)
	        {
	            object translateData = LwfProgramObjectUtility.GetMatrix(this.mLwf, itemData);
	            if (translateData is LWF.Translate)
	            {
	                LWF.Translate t = (LWF.Translate)translateData;
	                // translateY -120 gives 120 times the scale. The result is 0 when the image
	                // cannot be read.
	                return -t.translateY * LwfBase.PIXEL_HEIGHT_TO_WORLD;
	            }
	        }
	        return 0.0f;
	    }

	    public void Move(Vector3 position)
	    {
	        mRoot.transform.position = position;
	    }

	    /// <summary>
	    /// Taller footprints get a larger z along the axis the facing uses: with DEFAULT and height
	    /// 3, z grows by two margins. Dragging overrides z with -MAP_GRID_Z_MAX whatever the
	    /// footprint.
	    /// </summary>
	    protected void applyTransform(Vector3 position, DirectionType direction, int width, int height, bool isDragging)
	    {
	        if (direction == DirectionType.DEFAULT)
	        {
	            position.z += (height - 1)* GridPosition.MAP_GRID_Z_MARGIN;
	        }
	        else
	        {
	            position.z += (width - 1) * GridPosition.MAP_GRID_Z_MARGIN;
	        }

	        if (isDragging)
	        {
	            position.z = -GridPosition.MAP_GRID_Z_MAX;
	        }

	        applyTransform(position);

	    }

	    protected void applyTransform(Vector3 position)
	    {
	        mRoot.transform.position = position;
	        // The rotation is copied from the main camera so the sprite faces it.
	        mRoot.transform.localRotation = Camera.main.gameObject.transform.rotation;
	    }

	    protected void applyDirection(DirectionType direction)
	    {
	        // Writes only on a change, and replaces the whole localScale, so y and z are reset to
	        // 1.
	        if (mDirection != direction)
	        {
	            this.mDirection = direction;
	            float directionScaleX = this.mDirection == DirectionType.FLIPPED ? -1f : 1f;
	            mRoot.transform.localScale = new Vector3(directionScaleX, 1, 1);
	        }
	    }

        public static bool ExistPresentationModel(Type presentationModelType, long instanceId)
        {
            // Dispatches on the exact model type. PresentationActiveMapElementModel ignores
            // instanceId, and any other type returns false.
            if (presentationModelType == typeof(PresentationIslandModel))
            {
                return PresentationIslandModel.Get(instanceId) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationPlantModel))
            {
                return PresentationPlantModel.Get(instanceId, false) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationDecorationModel))
            {
                return PresentationDecorationModel.Get(instanceId, false) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationAnimalModel))
            {
                return PresentationAnimalModel.Get(instanceId, false) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationGemNeighborModel))
            {
                return PresentationGemNeighborModel.Get(instanceId, false) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationRandomBoxNeighborModel))
            {
                return PresentationRandomBoxNeighborModel.Get(instanceId, false) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationMapEffectModel))
            {
                return PresentationMapEffectModel.Get(instanceId) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationTutorialElementModel))
            {
                return PresentationTutorialElementModel.Get(instanceId) != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationActiveMapElementModel))
            {
                return PresentationActiveMapElementModel.Get() != null ? true : false;
            }
            else if (presentationModelType == typeof(PresentationBreedingModel))
            {
                return PresentationBreedingModel.Get(instanceId, false) != null ? true : false;
            }
            return false;
        }
        

        public LwfBase DetachLwfObject()
        {
            // Clearing both fields means a later Destroy leaves the root alone, and the caller
            // takes over the returned component.
            var detachLwf = this.mLwf;
            this.mRoot = null;
            this.mLwf = null;
            return detachLwf;
        }
	}
}
