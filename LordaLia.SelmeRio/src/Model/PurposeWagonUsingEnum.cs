using System;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Перечисление всех возможных назначений вагонов, после перехода с DataTable
	/// на сущности библиотека TariffTest стала давать кучу варнингов, по этому
	/// локальное назначение. не забыть синхронизовать с библиотекой.
	/// </summary>
	[FlagsAttribute()]
	public enum PurposeWagonUsingEnum
	{
		/// <summary>Порожний вагон</summary>
		Empty = 0,
		/// <summary>Груженый груз</summary>
		WithCargo = 0x1,
		/// <summary>Груженый контейнер</summary>
		WithContainers = 0x2,
		/// <summary>С рамой под контейнер</summary>
		WithFrame = 0x4,
		/// <summary>Вагон с буферами</summary>
		BuffersWagon = 0x8,
		/// <summary>С сопровождающими</summary>
		WithExcorts = 0x20,
		/// <summary>С персоналом</summary>
		WithStaff = 0x40,
		/// <summary>В нагрузку</summary>
		ForLoading = 0x100,
		/// <summary>На дезинфекцию</summary>
		ForDisinfection = 0x200,
		/// <summary>На ремонт</summary>
		ForRepaire = 0x400,
		/// <summary>На ремонт планово</summary>
		ForRepairePlan = 0x800,
		/// <summary>На металлолом</summary>
		ForScrapMetal = 0x1000,
		/// <summary>В новом состоянии</summary>
		NewWagon = 0x2000,
		/// <summary>Несущая ось грузовой Рефсекции</summary>
		CargoRsAxises = 0x4000,

		/// <summary>
		/// Какая-то ерунда, а не назначение
		/// </summary>
		Other = 0x800000,
		
		/// <summary>
		/// Bits 0x01000000 and 0x02000000 lie above Other (0x800000).
		/// </summary>
		Dragging = 0x01000000,	// Все вагоны в начале поездов

		NonDragging = 0x02000000,	// Не возглавляют поезд

	}
}
