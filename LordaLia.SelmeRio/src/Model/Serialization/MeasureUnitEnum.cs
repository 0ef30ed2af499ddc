namespace LordaLia.SelmeRio.Model.Serialization
{
	/// <summary>
	/// Unit of measure codes; NONE is 0, and the rest follow in declaration order, so inserting a
	/// member shifts the later values.
	/// </summary>
	public enum MeasureUnitEnum
	{
		NONE,
		T,					   // тонны
		L , 				   // вагоны
		KM,					   // километры
		WG,					   // вагонов
		CNT,				   // контейнеров
		AX, 				   // осей Расчетных
		DAY,				   // Тариф на уд. сутки
		BR,					   // Вагонов, отставленных на ремонт (для ЦМТ)
		FRC,				   // не работает																		
		PR, 				   // исторический (не будет использоваться)																			 
		DOC,				   // Документы (массовые перевозки)																		   
		OTPR,				   // Отправки (массовые перевозки)																		   
		SECT,				   // Секции (массовые перевозки)
		HOUR,				   // Часы																		   
	}
}
