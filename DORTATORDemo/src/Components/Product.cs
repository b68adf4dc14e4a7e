/*
 * Models a stock item with name, price and stock count behind virtual properties; price can be
 * overwritten and stock withdrawn, and both constructors log to the console.
 */
using System;

namespace DORTATOR.Demo.Components 
{
	
	public class Product
	{
		private int _price;
		private int _stocks;
		private string _name;
     
		public Product()
		{
			_name = "";
			_price = 0;
			_stocks = 0;
			Console.WriteLine("call Product()");
		}

		public Product(string name, int price, int num)
		{
			_name = name;
			_price = price;
			_stocks = num;
			
			Console.WriteLine(string.Format("Product({0},{1},{2})", name,price,num));
		}

		public virtual string Name
		{
			get { return _name; }
		}

		public virtual int Price
		{
			get { return _price; }
		}

		public virtual int Stocks
		{
			get { return _stocks; }
		}

		public virtual void setPrice(int newPrice)
		{
			this._price = newPrice;
		}

		public virtual void outStock(int num)
		{
			// With 5 in stock, taking 7 gives -2, so it throws and the count stays 5.
			int tmp = this._stocks - num;
			if (tmp < 0)
			{
				throw new Exception("stock lack!");
			}
			else
			{
				this._stocks = tmp;
			}
		}
	}
}
