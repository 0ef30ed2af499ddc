namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// API обработки дерева тарифных параметров
	/// </summary>
	public interface ICoeffElement
	{
		/// <summary>
		/// Element identifier; ParentId links the element to its parent in the tree.
		/// </summary>
		long Id { get; }
		/// <summary>
		/// Идентификатор родителя
		/// </summary>
		long ParentId { get; set; }
		/// <summary>
		/// Реализация родительского элемента
		/// </summary>
		ICoeffElement Parent { get; set; }
		/// <summary>
		/// Код тарифного параметра
		/// </summary>
		int Code { get; set; }
		/// <summary>
		/// Признак группы (папка для хранения параметров)
		/// </summary>
		bool IsGroup { get; }
		/// <summary>
		/// Признак виртуального элемента. Используется, когда для загрузки дерева параметров
		/// необходимо использовать предзагрузку всех элементов
		/// </summary>
		bool IsVirtual { get; }
		/// <summary>
		/// Текстовое наименование
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// Идентификаторы страна
		/// </summary>
		int[] CountryIds { get; set; }
		/// <summary>
		/// Признак возможности видимости
		/// </summary>
		CoeffViewUsingEnum Visiable { get; set; }
		/// <summary>
		/// Признак возможности выбора в дереве
		/// </summary>
		CoeffViewUsingEnum Selectable { get; set; }
		/// <summary>
		/// Выбранный параметр по умолчанию
		/// </summary> 
		bool SelectedDef { get; set; }
		/// <summary>
		/// Режим выбора параметров
		/// </summary>
		CoeffSelectionModeEnum SelectionMode { get; set; }
		/// <summary>
		/// Тип отправки
		/// </summary>
		long DispatchType { get; set; }
		/// <summary>
		/// Источник параметров
		/// </summary>
		CoeffSourceEnum Source { get; set; }
		/// <summary>
		/// Тэг для замены
		/// </summary>
		string Tag { get; set; }
		/// <summary>
		/// Комментарии для элемента
		/// </summary>
		string Comments { get; set; }
	}
}
