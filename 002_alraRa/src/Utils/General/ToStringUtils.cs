using System.Collections.Generic;
using System.Linq;

namespace alraRa.Utils.General {

	/// <summary>
	/// Класс преобразования к строковому представлению
	/// </summary>
	public static class ToStringUtils {

		/// <summary>
		/// Метод преобразования IDictionary к строковому представлению
		/// </summary>
		/// <typeparam name="TKey">Тип ключа в словаре</typeparam>
		/// <typeparam name="TValue">Тип значения в словаре</typeparam>
		/// <param name="dictionary">Входной словарь</param>
		/// <param name="separator">Разделитель</param>
		/// <returns>Строковое представление</returns>
		public static string ToString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, string separator) {
			// Pairs come out in the dictionary's enumeration order, joined as "key: value"; an
			// empty dictionary gives an empty string.
			return string.Join(separator, dictionary.Select(kvp => kvp.Key + ": " + kvp.Value));
		}
	}
}
