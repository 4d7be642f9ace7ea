// Stand-in for Unity's Rect: plain maths, only what the game calls.
namespace UnityEngine
{
	public struct Rect
	{
		private float _x;
		private float _y;
		private float _width;
		private float _height;

		public Rect(float x, float y, float width, float height)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		public float width
		{
			get { return _width; }
			set { _width = value; }
		}

		public float height
		{
			get { return _height; }
			set { _height = value; }
		}

		public float xMin
		{
			get { return _x; }
			set
			{
				float oldXMax = xMax;
				_x = value;
				_width = oldXMax - _x;
			}
		}

		public float xMax
		{
			get { return _x + _width; }
			set { _width = value - _x; }
		}

		public float yMin
		{
			get { return _y; }
			set
			{
				float oldYMax = yMax;
				_y = value;
				_height = oldYMax - _y;
			}
		}

		public float yMax
		{
			get { return _y + _height; }
			set { _height = value - _y; }
		}
	}
}
