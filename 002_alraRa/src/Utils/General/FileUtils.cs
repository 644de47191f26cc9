using alraRa.Attributes;
using alraRa.Constants;
using alraRa.Constants.Utils;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace alraRa.Utils.General {

	/// <summary>
	/// Класс работы с файлами и папками
	/// </summary>
	public static class FileUtils {

		/// <summary>
		/// Основание единиц измерения размера файла
		/// </summary>
		private const double UNIT_BASE = 1024;

		/// <summary>
		/// Строка размера файла: число и единица измерения
		/// </summary>
		private const string SIZE_FORMAT = "{0:0.#} {1}";

		/// <summary>
		/// Получить размер файла в наибольшей достигнутой единице измерения
		/// </summary>
		/// <param name="path">Путь к файлу</param>
		/// <returns>Размер с локализованной единицей измерения, например "1.5 MB"</returns>
		public static string GetSizeReadable(string path) {
			long length = new FileInfo(path).Length;
			FileUnit unit = Enum.GetValues(typeof(FileUnit)).Cast<FileUnit>()
				.Where(candidate => length >= GetUnitSize(candidate))
				.OrderByDescending(GetUnitSize)
				.DefaultIfEmpty(FileUnit.Byte)
				.First();
			return string.Format(CultureInfo.CurrentCulture, SIZE_FORMAT, length / GetUnitSize(unit), unit.GetLocalizedDisplayValue());
		}

		/// <summary>
		/// Получить имя папки (последний сегмент пути)
		/// </summary>
		/// <param name="path">Путь к папке</param>
		/// <returns>Имя папки: "/policies/alice" --> "alice"</returns>
		public static string GetFolderName(string path) {
			return Path.GetFileName(path);
		}

		/// <summary>
		/// Количество байтов в единице измерения
		/// </summary>
		/// <param name="unit">Единица измерения</param>
		/// <returns>1024 в степени единицы измерения</returns>
		private static double GetUnitSize(FileUnit unit) {
			return Math.Pow(UNIT_BASE, EnumUtils.GetBaseAttribute(EnumUtils.GetCustomAttributes<ExponentValueAttribute>(unit)).Value);
		}
	}
}
