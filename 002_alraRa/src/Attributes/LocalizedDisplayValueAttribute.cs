using System.Resources;
using System;

namespace alraRa.Attributes {

	/// <summary>
	/// Атрибут локализованного отображения значения
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class LocalizedDisplayValueAttribute : DisplayValueAttribute {

		/// <summary>
		/// Менеджер ресурсов, откуда будет браться значение сообщения
		/// </summary>
		public static ResourceManager ResourceManager { private get; set; }

		/// <summary>
		/// Имя ресурса
		/// </summary>
		private readonly string resourceName;

		/// <summary>
		/// Отображаемая строка
		/// </summary>
		public override string Value {
			get {
				// With no resource manager set, the base display value is returned instead of a
				// resource lookup.
				if (ResourceManager == null) {
					return base.Value;
				} else {
					// The manager is static and shared by every enum, so all keys must come from
					// one resource set; a missing key returns null.
					return ResourceManager.GetString(resourceName);
				}
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="resourceName">Ключ ресурсов</param>
		public LocalizedDisplayValueAttribute(string resourceName) {
			this.resourceName = resourceName;
		}

		/// <summary>
		/// Установить менеджер ресурсов
		/// </summary>
		/// <param name="resourceManager">Нужный менеджер ресурсов</param>
		public static void SetResourceManager(ResourceManager resourceManager) {
			ResourceManager = resourceManager;
		}

		/// <summary>
		/// Перегрузка преобразования в строку
		/// </summary>
		/// <returns>Строковое представление атрибута</returns>
		public override string ToString() {
			// A missing resource key makes Value null, and calling ToString on it throws.
			return Value.ToString();
		}
	}
}
