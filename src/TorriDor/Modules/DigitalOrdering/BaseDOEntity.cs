using System;
using System.Runtime.Serialization;

namespace TorriDor.Modules.DigitalOrdering
{
	/// <summary>
	/// Общая часть сущностей меню цифрового заказа (категория, позиция, группа модификаторов, модификатор):
	/// идентификатор, версия и состояние, которые приходят с сервера в ответе "menu"
	/// </summary>
	[Serializable, DataContract]
	public abstract class BaseDOEntity
	{
		[DataMember] public int Id { get; set; }

		[DataMember] public long Version { get; set; }

		[DataMember] public DOEntityState State { get; set; }

		/// <summary>
		/// Objects created through this constructor start Active rather than with the enum's
		/// default value.
		/// </summary>
		protected BaseDOEntity()
		{
			State = DOEntityState.Active;
		}
	}
}
