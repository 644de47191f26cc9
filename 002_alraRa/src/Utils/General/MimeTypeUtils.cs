using System.Web;

namespace alraRa.Utils.General {

	/// <summary>
	/// Класс определения MIME-типов
	/// </summary>
	public static class MimeTypeUtils {

		/// <summary>
		/// Получить MIME-тип по имени файла
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		/// <returns>MIME-тип, для неизвестного расширения "application/octet-stream"</returns>
		public static string GetMIMEType(string fileName) {
			return MimeMapping.GetMimeMapping(fileName);
		}
	}
}
