using alraRa.Attributes;

namespace alraRa.Constants {

	/// <summary>
	/// Единицы измерения размера файла
	/// </summary>
	public enum FileUnit {

		/// <summary>
		/// Гигабайты
		/// </summary>
		[LocalizedDisplayValue(nameof(Gigabyte))]
		[ExponentValue(3)]
		Gigabyte,

		/// <summary>
		/// Мегабайты
		/// </summary>
		[LocalizedDisplayValue(nameof(Megabyte))]
		[ExponentValue(2)]
		Megabyte,

		/// <summary>
		/// Килобайты
		/// </summary>
		[LocalizedDisplayValue(nameof(Kilobyte))]
		[ExponentValue(1)]
		Kilobyte,

		/// <summary>
		/// Байты
		/// </summary>
		[LocalizedDisplayValue(nameof(Byte))]
		[ExponentValue(0)]
		Byte
	}
}
