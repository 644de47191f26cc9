using System;
using alraRa.Resources;

namespace alraRa.Exceptions {

	/// <summary>
	/// Класс необнаруженного атрибута
	/// </summary>
	public class AttributeNotFoundException: Exception {

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="attributeNotFound">Атрибут, который не удалось найти</param>
		public AttributeNotFoundException(string attributeNotFound)
			: base(string.Format(Messages.AttributeNotFound, attributeNotFound)) {
		}
	}
}
