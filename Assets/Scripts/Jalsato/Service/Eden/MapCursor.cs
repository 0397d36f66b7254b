/*
 * Draws the placement cursor for the active map element as two animation objects: a cursor
 * coloured by the model, and an arrow child shown or hidden by the model's Arrow flag. Both pick a
 * frame labelled with the footprint size. Update repositions and relabels them from the model, and
 * tears both down and rebuilds them when the size label changes or the arrow is off.
 * mIsUpdateFirst is set on each build and cleared by an action registered after Update; while it
 * is set, Update skips the rebuild check.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * 配置アイテムのカーソル
	 */
	public class MapCursor : MapElement
	{

	    private GameObject mRootArrow;
	    private LwfBase mLwfArrow;

	    private bool mIsUpdateFirst;

	    public string mSize;

	    /// <summary>
	    /// BLUE shares GREEN's value, so it picks the GREEN label from colorLabel.
	    /// </summary>
	    public enum Color
	    {
	        WHITE, GREEN, RED, BLUE = GREEN
	    }
	    private readonly string[] colorLabel = new String[] {"WHITE", "GREEN", "RED"};

	    public MapCursor(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {

	        mIsUpdateFirst = true;
	        this.addObject(pParentObject);
	    }

	    public override void Update()
	    {
	        PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
	        if (model == null || mLwf.lwf == null || mLwf.lwf.rootMovie == null) {
	            return;
	        }

	        string size = this.calcSize(model.SizeX, model.SizeY, model.Direction);
	        if (!mIsUpdateFirst)
	        {
	            // Destroying the cursor root also destroys the arrow parented under it, and
	            // addObject builds both again. Returning here keeps this call from labelling the
	            // destroyed movies.
	            if (mSize != size || !model.Arrow)
	            {
	                //アイテム移動中にカーソルのサイズが変わる事があるので、カーソルのサイズが変わったら読み直す
                    GameObject parent = this.mRoot.transform.parent != null ? this.mRoot.transform.parent.gameObject : null;
                    UnityEngine.Object.DestroyImmediate(this.mRoot);
	                mIsUpdateFirst = true;
	                this.addObject(parent);
	                return;
	            }
	        }

	        this.applyTransform(model.GridPosition.ToPosition(), model.IsDragging);
	        mSize = size;

	        var color = model.Color;
	        string colorLabel = this.colorLabel[(int)color];

	        // The CursorSize child goes to the size label, and its Cursor child goes to the colour
	        // label. The callback reads mSize at the time it runs.
	        Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(mLwf, mLwf.lwf.rootMovie, "CursorSize", (pSizeMovie)=>{
	            pSizeMovie.GotoLabel(mSize);
	            Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(mLwf, pSizeMovie, "Cursor", (pColorMovie)=>{
	            pColorMovie.GotoLabel(colorLabel);
	        });
	        });
	        setCursorArrow(model.Arrow);
	    }

	    public override void Destroy()
	    {
	        base.Destroy();
	        // base.Destroy removes only mRoot, so the arrow is destroyed explicitly as well.
	        UnityEngine.Object.Destroy(mRootArrow);
	    }

	    private string calcSize(int x, int y, int direction)
	    {
	        // The label is width-height, swapped when direction is 1: SizeX 2 and SizeY 3 give
	        // 2-3, or 3-2 when turned.
	        String size = x + "-" + y;
	        if (direction == 1)
	        {
	            size = y + "-" + x;
	        }
	        return size;
	    }

	    private void setCursorArrow(bool isVisible)
	    {
	        Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(mLwfArrow, mLwfArrow.lwf.rootMovie, "CursorSize", (pSizeMovie)=>{
	            pSizeMovie.GotoLabel(mSize);
	            Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(mLwfArrow, pSizeMovie, "Arrow", (pColorMovie)=>{
	                if (isVisible)
	                {
	                    pColorMovie.GotoLabel("VISIBLE");
	                }
	                else
	                {
	                    pColorMovie.GotoLabel("HIDDEN");
	                }
	            });
	        });
	    }

	    private void addObject(GameObject pParentObject = null)
	    {
	        // The arrow is built first. Its load action positions the cursor and sets mSize from
	        // the model found at build time, then shows or hides the arrow.
	        mRootArrow = new GameObject("CursorArrow");
	        this.mLwfArrow = mRootArrow.AddComponent<LwfCursorArrow>();
            PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
            if (model != null) {
                this.mLwfArrow.AddAction(() =>
                {
                    this.applyTransform(model.GridPosition.ToPosition(), model.IsDragging);
                    this.mSize = this.calcSize(model.SizeX, model.SizeY, model.Direction);
                    this.setCursorArrow(model.Arrow);
                });
            }
        mLwfArrow.Init(string.Empty);

	        mRoot = new GameObject("Cursor");
	        mLwf = mRoot.AddComponent<LwfCursor>();
	        if( pParentObject != null )
	        {
	            mRoot.transform.parent = pParentObject.transform;
	        }
	        mLwf.AddAction(Update);
	        mLwf.AddAction(() =>
	        {
	            mIsUpdateFirst = false;
	        });
	        mLwf.Init(string.Empty);

	        // The arrow is parented only after both objects are initialised, then placed at world
	        // z -MAP_GRID_Z_MAX.
	        this.mRootArrow.transform.parent = this.mRoot.transform;
	        mRootArrow.transform.position = new Vector3(0f, 0f, -GridPosition.MAP_GRID_Z_MAX);
	    }

	    private void applyTransform(Vector3 position, bool isDragging)
	    {
	        if (isDragging)
	        {
	            // While dragging, z is -MAP_GRID_Z_MAX plus one margin; otherwise z is 0. In both
	            // cases x and y are kept.
	            position.z = -GridPosition.MAP_GRID_Z_MAX + GridPosition.MAP_GRID_Z_MARGIN;
	        }
	        else
	        {
	            position.z = 0f;
	        }
	        applyTransform(position);
	    }

	}
}
