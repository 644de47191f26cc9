using alraRa.Attributes;
using alraRa.Exceptions;
using System;
using System.Reflection;

namespace alraRa.Constants.Utils {

	/// <summary>
	/// Класс работы с перечислениями типов
	/// </summary>
	public static class EnumUtils {

		/// <summary>
		/// Получить значение атрибута <see cref="DisplayValueAttribute"/>
		/// </summary>
		/// <typeparam name="T">Тип отображаемого атрибута</typeparam>
		/// <param name="value">Перечисление</param>
		/// <returns>Отображаемое значение атрибута</returns>
		/// <example>var x = s0.GetDisplayValue();</example>
		public static string GetDisplayValue<T>(this Enum value)
					where T : DisplayValueAttribute {

			// GetCustomAttributes returns attributes derived from T as well, so both display
			// attributes can be on the list here.
			var attrs = GetCustomAttributes<T>(value);

			// Получаем базовый тип атрибута
			return GetBaseAttribute(attrs).Value;
		}

		/// <summary>
		/// Получить значение атрибута <see cref="DisplayValueAttribute"/>
		/// </summary>
		/// <param name="value">Перечисление</param>
		/// <returns>Отображаемое значение атрибута</returns>
		/// <example>var x = s0.GetDisplayValue();</example>
		public static string GetDisplayValue(this Enum value) {
			return value.GetDisplayValue<DisplayValueAttribute>();
		}

		/// <summary>
		/// Получить локализованное значение атрибута <see cref="LocalizedDisplayValueAttribute"/>
		/// </summary>
		/// <param name="value">Перечисление</param>
		/// <returns>Локализованное отображаемое значение атрибута</returns>
		/// <example>var x = s0.GetLocalizedDisplayValue();</example>
		public static string GetLocalizedDisplayValue(this Enum value) {
			// The localized caption comes from the resource manager when one is set, otherwise
			// from the base display value.
			return value.GetDisplayValue<LocalizedDisplayValueAttribute>();
		}

		/// <summary>
		/// Получить локализованное значение атрибута <see cref="LocalizedDisplayValueAttribute"/>
		/// с форматированием формата значения
		/// </summary>
		/// <param name="value">Перечисление</param>
		/// <param name="formatValues">Подставляемые в формат строки</param>
		/// <returns>Локализованное отображаемое значение атрибута</returns>
		/// <example>Format = DataGridView Unit, [Count], [Provided] = Новые записи, 45, 3 = Записей: 45. Подтверждено: 3</example>
		public static string GetLocalizedDisplayValue(this Enum value, params object[] formatValues) {
			// The resource text is used as the format string, so its placeholders must match the
			// count of formatValues.
			return string.Format(
				value.GetDisplayValue<LocalizedDisplayValueAttribute>(),
				formatValues
			);
		}

		/// <summary>
		/// Метод получения экземпляра базового типа атрибутов
		/// </summary>
		/// <typeparam name="T">Этот тип</typeparam>
		/// <param name="attributes">Массив атрибутов</param>
		/// <returns>Экземпляр базового типа атрибутов</returns>
		/// <exception cref="AttributeNotFoundException">Не найден необходимый атрибут в массиве атрибутов</exception>
		public static T GetBaseAttribute<T>(T[] attributes)
				where T : Attribute {

			T result = null;

			// When several attributes match exactly, the last one in the array is the one
			// returned.
			foreach (var attr in attributes) {
				if (attr.GetType() == typeof(T)) {
					result = attr;
				}
			}

			if (result == null) {
				throw new AttributeNotFoundException(typeof(T).Name);
			}

			return result;
		}

		/// <summary>
		/// Проверка, равен ли текущий экземпляр перечисления хотя бы одному из переданных значений
		/// </summary>
		/// <param name="value">Текущее перечисление</param>
		/// <param name="values">Набор перечислений</param>
		/// <returns>'Истина' - хотя бы одно из переданных значений равно текущему</returns>
		public static bool IsIn(this Enum value, params Enum[] values) {

			// Null for the value or the array gives false, and so does an empty array.
			bool result = false;
			
			if (value == null || values == null) {
				return result;
			}

			foreach (var check in values) {
				// Enum.Equals is true only for the same enum type with the same value; equal
				// numbers from different enum types do not count.
				result = result || value.Equals(check);
			}

			return result;
		}

		/// <summary>
		/// Возвращает массив пользовательских атрибутов заданного <see cref="Enum"/>
		/// </summary>
		/// <typeparam name="T">Тип искомых пользовательских атрибутов</typeparam>
		/// <param name="value">Перечисление</param>
		/// <returns>Массив <see cref="T"/> нестатических пользовательских атрибутов</returns>
		public static T[] GetCustomAttributes<T>(Enum value)
				where T : Attribute {
			// Looking up the field by ToString needs a single named member; a combined flags value
			// or an undefined number finds no field, so fieldInfo is null.
			var fieldInfo = value.GetType().GetField(value.ToString());
			return fieldInfo.GetCustomAttributes<T>() as T[];
		}
	}
}
