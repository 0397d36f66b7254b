// Stand-in for GREE's LWF runtime: the LWF.LWF player (movie tree, event and movie handlers, texts,
// program objects, input) and LWF.Property, its placement. No renderer: Exec and Render call the handlers
// the game registers and keep the state, and nothing is drawn.
using System;
using System.Collections.Generic;

namespace LWF
{
	public class Property
	{
		public Matrix matrix = new Matrix();
		public ColorTransform colorTransform = new ColorTransform();

		public void Move(float x, float y)
		{
			matrix.translateX += x;
			matrix.translateY += y;
		}

		public void MoveTo(float x, float y)
		{
			matrix.translateX = x;
			matrix.translateY = y;
		}

		public void ScaleTo(float x, float y)
		{
			matrix.scaleX = x;
			matrix.scaleY = y;
		}

		public void SetAlpha(float alpha)
		{
			colorTransform.a = alpha;
		}
	}

	public class Renderer
	{
		protected LWF mLWF;

		public Renderer(LWF lwf)
		{
			mLWF = lwf;
		}

		public virtual void Destruct()
		{
		}

		public virtual void Update(Matrix matrix, ColorTransform colorTransform)
		{
		}

		public virtual void Render(Matrix matrix, ColorTransform colorTransform, int renderingIndex, int renderingCount, bool visible)
		{
		}
	}

	public class LWF
	{
		private class MovieEventHandlers
		{
			public Action<Movie> load, postLoad, unload, enterFrame, update, render;
		}

		public Data data;
		public Movie rootMovie;
		public Property property = new Property();
		public bool interactive = true;
		public Movie parent;
		public int frameRate;
		public int pointX = int.MinValue;
		public int pointY = int.MinValue;
		public bool pressing;

		private readonly UnityRenderer.Factory mFactory;
		private readonly Dictionary<string, List<MovieEventHandlers>> mMovieEventHandlers = new Dictionary<string, List<MovieEventHandlers>>();
		private readonly Dictionary<string, List<Action<Movie, Button>>> mEventHandlers = new Dictionary<string, List<Action<Movie, Button>>>();
		private readonly Dictionary<string, string> mTexts = new Dictionary<string, string>();
		private readonly List<Renderer> mProgramObjects = new List<Renderer>();

		public LWF(Data data, UnityRenderer.Factory factory)
		{
			this.data = data;
			mFactory = factory;
			frameRate = data.header.frameRate;
			rootMovie = new Movie(this, null, "_root");
		}

		/// <summary>The movie of that instance name or full path ("_root.A.B"), made on its first lookup.</summary>
		public Movie this[string instanceNameOrFullPath]
		{
			get
			{
				string[] tNames = instanceNameOrFullPath.Split('.');
				Movie tMovie = tNames[0] == rootMovie.name ? rootMovie : rootMovie.SearchMovieInstance(tNames[0]);
				for (int i = 1; i < tNames.Length; i++)
				{
					tMovie = tMovie[tNames[i]];
				}
				return tMovie;
			}
		}

		internal void OnMovieMade(Movie movie)
		{
			CallMovieHandlers(movie, h => h.load);
			CallMovieHandlers(movie, h => h.postLoad);
		}

		private void CallMovieHandlers(Movie movie, Func<MovieEventHandlers, Action<Movie>> select)
		{
			string tFullName = movie.GetFullName();
			foreach (string tKey in tFullName == movie.name ? new[] { tFullName } : new[] { movie.name, tFullName })
			{
				List<MovieEventHandlers> tList;
				if (!mMovieEventHandlers.TryGetValue(tKey, out tList))
				{
					continue;
				}
				foreach (MovieEventHandlers h in tList.ToArray())
				{
					Action<Movie> tHandler = select(h);
					if (tHandler != null)
					{
						tHandler(movie);
					}
				}
			}
		}

		public void SetMovieEventHandler(string instanceName, Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null, Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
		{
			List<MovieEventHandlers> tList;
			if (!mMovieEventHandlers.TryGetValue(instanceName, out tList))
			{
				tList = mMovieEventHandlers[instanceName] = new List<MovieEventHandlers>();
			}
			tList.Add(new MovieEventHandlers { load = load, postLoad = postLoad, unload = unload, enterFrame = enterFrame, update = update, render = render });
			if (load != null || postLoad != null)
			{
				// the art would hold the movie the game waits for: a lookup makes it, which loads it
				Movie tMovie = this[instanceName];
			}
		}

		public void SetEventHandler(string eventName, Action<Movie, Button> eventHandler)
		{
			List<Action<Movie, Button>> tList;
			if (!mEventHandlers.TryGetValue(eventName, out tList))
			{
				tList = mEventHandlers[eventName] = new List<Action<Movie, Button>>();
			}
			tList.Add(eventHandler);
		}

		/// <summary>Raises an event of the file, as its timeline or a button does.</summary>
		public void DispatchEvent(string eventName, Movie movie = null, Button button = null)
		{
			List<Action<Movie, Button>> tList;
			if (mEventHandlers.TryGetValue(eventName, out tList))
			{
				foreach (Action<Movie, Button> tHandler in tList.ToArray())
				{
					tHandler(movie ?? rootMovie, button);
				}
			}
		}

		public void SetText(string textName, string text)
		{
			mTexts[textName] = text;
		}

		public string GetText(string textName)
		{
			string tText;
			return mTexts.TryGetValue(textName, out tText) ? tText : null;
		}

		public int SearchProgramObjectId(string programObjectName)
		{
			for (int i = 0; i < data.programObjects.Length; i++)
			{
				if (data.strings[data.programObjects[i].stringId] == programObjectName)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// In this stub, the constructor runs at once, when it is set, for the file's first program
		/// object of that name, and its renderer is kept until Destroy. A name the file lacks makes
		/// nothing. In LWF, the constructor is kept and is called each time a program object of
		/// that name is made as the movie plays.
		/// </summary>
		public void SetProgramObjectConstructor(string programObjectName, Func<Format.ProgramObject, int, int, int, Renderer> constructor)
		{
			int tId = SearchProgramObjectId(programObjectName);
			if (tId != -1)
			{
				Format.ProgramObject tObject = data.programObjects[tId];
				mProgramObjects.Add(constructor(tObject, tId, tObject.width, tObject.height));
			}
		}

		public int SearchFrame(Movie movie, string label)
		{
			return movie.SearchFrame(label);
		}

		public void SetFrameRate(int rate)
		{
			frameRate = rate;
		}

		/// <summary>One frame: the movies' enterFrame and update handlers. Returns the number of movies.</summary>
		public int Exec(float tick, Matrix matrix = null, ColorTransform colorTransform = null)
		{
			int tCount = 0;
			rootMovie.Walk(m => { tCount++; CallMovieHandlers(m, h => h.enterFrame); });
			Update(matrix, colorTransform);
			return tCount;
		}

		public void ForceExecWithoutProgress()
		{
			Update();
		}

		public void Update(Matrix matrix = null, ColorTransform colorTransform = null)
		{
			rootMovie.Walk(m => CallMovieHandlers(m, h => h.update));
			// a program object's renderer is given the object's own matrix: no movie of the blank art moves or scales it
			foreach (Renderer tRenderer in mProgramObjects)
			{
				tRenderer.Update(new Matrix(), colorTransform ?? property.colorTransform);
			}
		}

		public void Render()
		{
			rootMovie.Walk(m => CallMovieHandlers(m, h => h.render));
			for (int i = 0; i < mProgramObjects.Count; i++)
			{
				mProgramObjects[i].Render(property.matrix, property.colorTransform, i, mProgramObjects.Count, rootMovie.visible);
			}
		}

		/// <summary>The button under the point. The placeholder file has no buttons, so there is none.</summary>
		public Button InputPoint(int x, int y)
		{
			pointX = x;
			pointY = y;
			return null;
		}

		public void InputPress()
		{
			pressing = true;
		}

		public void InputRelease()
		{
			pressing = false;
		}

		public void Destroy()
		{
			rootMovie.Walk(m => CallMovieHandlers(m, h => h.unload));
			foreach (Renderer tRenderer in mProgramObjects)
			{
				tRenderer.Destruct();
			}
			mProgramObjects.Clear();
			if (mFactory != null)
			{
				mFactory.Destruct();
			}
		}
	}
}
