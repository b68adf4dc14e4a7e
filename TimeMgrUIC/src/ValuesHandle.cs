namespace TimeMgr.UIC
{
	/// <summary>
	/// Summary description for ValuesHandle.
	/// </summary>
	public class ValuesHandle
	{
		private float[] _vals;
		private float _total=0;

		/// <summary>
		/// These sentinels are replaced by the first element; an empty array keeps them and leaves
		/// Total 0.
		/// </summary>
		private float _min=100000000;
		private float _max=-100000000;
		public float Total
		{
			get{return _total;}
		}
		
		private ValuesHandle(){}
		
		public ValuesHandle(float[] vals)
		{
			_vals =vals;
			findMinMax();
		}

		private void findMinMax()
		{
			for(int i=0;i<_vals.Length;i++)
			{
				if(_min>_vals[i])
					_min =_vals[i];
				if(_max<_vals[i])
					_max =_vals[i];
				_total +=_vals[i];
			}
		}

		private float calculatePercent(float val)
		{
			// Equal values (_max == _min) also end here, with no division by zero.
			if(val<=_min)
				return 0;
			else if(val>_max)
				return 1;
			else
				return (val-_min)/(_max-_min); 
		}
		public int getCoordinate(float val,int start,int end)
		{
			// Either direction interpolates: start 100 and end 0, or start 0 and end 100, with p 0.5
			// give 50.
			if(start==end)
				return start;
			else
			{
				float p = calculatePercent(val); 
				return (int)(start +p*(end-start));
			}
		}
	}
}
