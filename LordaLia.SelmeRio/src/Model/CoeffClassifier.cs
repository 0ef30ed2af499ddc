using System.Collections.Generic;
using System.Linq;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// The tree of tariff parameters loaded from the reference data.
	/// </summary>
	public class CoeffClassifier
	{
		private readonly List<ICoeffElement> _elements;

		public CoeffClassifier(List<ICoeffElement> elements)
		{
			_elements = elements ?? new List<ICoeffElement>();
		}

		/// <summary>
		/// The parameters of a new consignment: the ones selected by default.
		/// </summary>
		public ConsCoeff GetDefaultCoeff()
		{
			var coeff = new ConsCoeff();
			coeff.Codes.AddRange(_elements.Where(p => !p.IsGroup && p.SelectedDef)
				.GroupBy(p => p.Code).Select(p => new KeyValuePair<string, int>(p.First().Name, p.Key)));
			return coeff;
		}

		/// <summary>
		/// The container trains a party of the given kind can name: the parameters of that source
		/// used by container dispatches.
		/// </summary>
		public IEnumerable<ICoeffElement> GetContTrains(CoeffSourceEnum source)
		{
			const long containerDispatches = (long)(Dispatches.Dispatch.DispatchTypeIdEnum.ContainerLargeLoad |
				Dispatches.Dispatch.DispatchTypeIdEnum.ContainerMiddleLoad);
			return _elements.Where(p => !p.IsGroup && p.Source == source && (p.DispatchType & containerDispatches) != 0);
		}

		/// <summary>
		/// The top groups of the tree (one per country) shown at the given stage.
		/// </summary>
		public IEnumerable<CoeffGroup> GetRoots(CoeffViewUsingEnum stage)
		{
			return _elements.OfType<CoeffGroup>().Where(p => p.ParentId == 0 && p.Visiable.HasFlag(stage));
		}

		/// <summary>
		/// The parameter with the given code, or null.
		/// </summary>
		internal ICoeffElement GetElement(int code)
		{
			return _elements.FirstOrDefault(p => !p.IsGroup && p.Code == code);
		}
	}
}
