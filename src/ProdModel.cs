namespace CaldaRen
{
	/// <summary>
	/// Describes one product entry; ProdType uses the numeric codes listed beside it.
	/// </summary>
	public class ProdModel
	{
		public string Symbol { get; set; }
		public string Name { get; set; }
		public string Example { get; set; }
		public string Grammar { get; set; }
		public string Remarks { get; set; }
		//声明生产类型 0函数 1实体类 2记录实例 3主设备 4设备部件
		public int ProdType { get; set; }
	}


}
