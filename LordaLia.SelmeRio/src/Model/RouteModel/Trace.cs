namespace LordaLia.SelmeRio.Model.RouteModel
{
	/// <summary>
	/// A point of a route trace: the station and its distance from the start of the route (km).
	/// </summary>
	/// <typeparam name="T">Тип станции</typeparam>
	public class Trace<T> where T : class
	{
		public Trace(T station, int distance)
		{
			Station = station;
			Distance = distance;
		}

		public T Station { get; }

		public int Distance { get; }

		public override string ToString()
		{
			return string.Format("{0} \t{1}", Distance, Station);
		}
	}
}
