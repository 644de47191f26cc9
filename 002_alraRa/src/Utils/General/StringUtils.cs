using System;
using System.Collections.Generic;
using System.Linq;

namespace alraRa.Utils.General {

	/// <summary>
	/// Класс работы со строками
	/// </summary>
	public static class StringUtils {

		/// <summary>
		/// Строка-разделитель
		/// </summary>
		public const string COMMA_SEPARATOR = ", ";
		
		/// <summary>
		/// Разделитель версии
		/// </summary>
		private const char DOT = '.';

		/// <summary>
		/// Строка "0"
		/// </summary>
		private const string ZERO = "0";

		/// <summary>
		/// Метод приведения версии ({0}.{1}.{2}) к заданному разряду
		/// </summary>
		/// <param name="versionString">Строковое представление версии</param>
		/// <param name="digitCount">Требуемое количество разрядов</param>
		/// <returns>Приведение версии (xx.xx.xx --> xx.xx.xx.xx)</returns>
		public static string ToVersionStringUnified(string versionString, int digitCount) {
			// Missing parts are padded with zeros, so "1.2" with digitCount 3 becomes "1.2.0"; any
			// part beyond digitCount is dropped from the result.
			List<string> digits = new List<string>(versionString.Split(DOT));
			while (digits.Count < digitCount) {
				digits.Add(ZERO);
			}
			return string.Join(DOT.ToString(), digits.Take(digitCount));
		}
	}
}
