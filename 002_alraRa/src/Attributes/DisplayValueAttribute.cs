using System;

namespace alraRa.Attributes {

	/// <summary>
	/// Атрибут отображаемого значения
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DisplayValueAttribute : Attribute {

		/// <summary>
		/// Отображаемая строка
		/// </summary>
		private readonly string value;

		/// <summary>
		/// Конструктор для производных атрибутов
		/// </summary>
		protected DisplayValueAttribute() {
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="value">Отображаемая строка</param>
		public DisplayValueAttribute(string value) {
			this.value = value;
		}

		/// <summary>
		/// Отображаемая строка
		/// </summary>
		public virtual string Value {
			get {
				return value;
			}
		}
	}
}
