// Stand-in for GREE's LWF runtime: the display objects LWF.IObject, LWF.Movie and LWF.Button.
// A movie keeps the state the game gives it (label, frame, play state, visibility, position, scale,
// colour); with no art, a child movie is made the first time it is looked up by name.
using System.Collections.Generic;

namespace LWF
{
	public class IObject
	{
		public LWF lwf;
		public Movie parent;
		public string name;
		public Matrix matrix = new Matrix();

		public string GetFullName()
		{
			return parent == null ? name : parent.GetFullName() + "." + name;
		}
	}

	public class Button : IObject
	{
		public float hitX;
		public float hitY;
		public float width;
		public float height;
	}

	public class Movie : IObject
	{
		public bool visible = true;
		public bool playing = true;
		public int currentFrame = 1;
		public string currentLabel;
		public ColorTransform colorTransform = new ColorTransform();

		internal readonly List<Movie> mChildren = new List<Movie>();

		public Movie(LWF pLwf, Movie pParent, string pName)
		{
			lwf = pLwf;
			parent = pParent;
			name = pName;
		}

		/// <summary>The child movie of that instance name, made on its first lookup.</summary>
		public Movie this[string pName]
		{
			get
			{
				Movie tChild = mChildren.Find(c => c.name == pName);
				if (tChild == null)
				{
					tChild = new Movie(lwf, this, pName);
					mChildren.Add(tChild);
					lwf.OnMovieMade(tChild);
				}
				return tChild;
			}
		}

		/// <summary>The movie of that instance name among the descendants, made as a child if there is none.</summary>
		public Movie SearchMovieInstance(string pName)
		{
			return Find(pName) ?? this[pName];
		}

		internal Movie Find(string pName)
		{
			foreach (Movie tChild in mChildren)
			{
				if (tChild.name == pName)
				{
					return tChild;
				}
				Movie tFound = tChild.Find(pName);
				if (tFound != null)
				{
					return tFound;
				}
			}
			return null;
		}

		public int SearchFrame(string pLabel)
		{
			return pLabel == currentLabel ? currentFrame : -1;
		}

		public void GotoLabel(string pLabel)
		{
			currentLabel = pLabel;
		}

		public void GotoFrame(int pFrame)
		{
			currentFrame = pFrame < 1 ? 1 : pFrame;
			currentLabel = null;
		}

		public Movie GotoAndPlay(string pLabel)
		{
			GotoLabel(pLabel);
			playing = true;
			return this;
		}

		public Movie GotoAndStop(string pLabel)
		{
			GotoLabel(pLabel);
			playing = false;
			return this;
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void SetVisible(bool pVisible)
		{
			visible = pVisible;
		}

		public void Move(float pX, float pY)
		{
			matrix.translateX += pX;
			matrix.translateY += pY;
		}

		public void MoveTo(float pX, float pY)
		{
			matrix.translateX = pX;
			matrix.translateY = pY;
		}

		public void ScaleTo(float pX, float pY)
		{
			matrix.scaleX = pX;
			matrix.scaleY = pY;
		}

		public float GetX()
		{
			return matrix.translateX;
		}

		public float GetY()
		{
			return matrix.translateY;
		}

		public void SetAlpha(float pAlpha)
		{
			colorTransform.a = pAlpha;
		}

		public void SetColorTransform(ColorTransform pColorTransform)
		{
			colorTransform = pColorTransform;
		}

		internal void Walk(System.Action<Movie> pAction)
		{
			pAction(this);
			foreach (Movie tChild in mChildren.ToArray())
			{
				tChild.Walk(pAction);
			}
		}
	}

	public static class Utility
	{
		public static float GetX(Movie pMovie)
		{
			return pMovie.GetX();
		}

		public static float GetY(Movie pMovie)
		{
			return pMovie.GetY();
		}
	}
}
