using System.Collections.Generic;
using LordaLia.SelmeRio.DataModel;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// A tariff parameter of the classifier tree (table CoeffClassifier of SelmeRio.db3).
	/// </summary>
	public class CoeffClassifierElement : ICoeffElement
	{
		public CoeffClassifierElement(long id)
		{
			Id = id;
		}

		public long Id { get; }
		public long ParentId { get; set; }
		public ICoeffElement Parent { get; set; }
		public int Code { get; set; }
		public virtual bool IsGroup => false;
		public bool IsVirtual { get; protected set; }
		public string Name { get; set; } = "???";
		public int[] CountryIds { get; set; }
		public CoeffViewUsingEnum Visiable { get; set; }
		public CoeffViewUsingEnum Selectable { get; set; }
		public bool SelectedDef { get; set; }
		public CoeffSelectionModeEnum SelectionMode { get; set; }
		public long DispatchType { get; set; }
		public CoeffSourceEnum Source { get; set; }
		public string Tag { get; set; } = string.Empty;
		public string Comments { get; set; } = string.Empty;

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// A group (folder) of tariff parameters. A top group of several countries is repeated for each
	/// further country as a virtual group sharing the same children.
	/// </summary>
	public class CoeffGroup : CoeffClassifierElement
	{
		public CoeffGroup(long id)
			: base(id)
		{
		}

		public CoeffGroup(CoeffGroup group, Country country)
			: base(group.Id)
		{
			IsVirtual = true;
			ParentId = group.ParentId;
			Parent = group.Parent;
			Code = group.Code;
			Name = group.Name;
			CountryIds = new[] { country.CountryId };
			Visiable = group.Visiable;
			Selectable = group.Selectable;
			SelectedDef = group.SelectedDef;
			SelectionMode = group.SelectionMode;
			DispatchType = group.DispatchType;
			Source = group.Source;
			Tag = group.Tag;
			Comments = group.Comments;
			Country = country;
			Childs = group.Childs;
		}

		public override bool IsGroup => true;

		/// <summary>
		/// The country of a top group
		/// </summary>
		public Country Country { get; set; }

		public List<ICoeffElement> Childs { get; private set; } = new List<ICoeffElement>();
	}
}
