using alraRa.Attributes;
using alraRa.Attributes.Message;
using System.Windows.Forms;
using static alraRa.Resources.Messages;

namespace alraRa.Constants.Messages {

	/// <summary>
	/// Перечисление типов сообщений
	/// </summary>
	public enum MessageType {

		/// <summary>
		/// Тип сообщения "Информационное сообщение"
		/// </summary>
		[LocalizedDisplayValue(nameof(InfoCaption))]
		[MessageBoxIcon(MessageBoxIcon.Asterisk)]
		[MessageBoxButtons(MessageBoxButtons.OK)]
		[MessageBoxDefaultButton(MessageBoxDefaultButton.Button1)]
		Info,

		/// <summary>
		/// Тип сообщения "Предупреждающее сообщение"
		/// </summary>
		[LocalizedDisplayValue(nameof(WarningCaption))]
		[MessageBoxIcon(MessageBoxIcon.Warning)]
		[MessageBoxButtons(MessageBoxButtons.OK)]
		[MessageBoxDefaultButton(MessageBoxDefaultButton.Button1)]
		Warning,

		/// <summary>
		/// Тип сообщения "Ошибка"
		/// </summary>
		[LocalizedDisplayValue(nameof(ErrorCaption))]
		[MessageBoxIcon(MessageBoxIcon.Error)]
		[MessageBoxButtons(MessageBoxButtons.OK)]
		[MessageBoxDefaultButton(MessageBoxDefaultButton.Button1)]
		Error,

		/// <summary>
		/// Тип сообщения "Вопрос с информацией"
		/// </summary>
		[LocalizedDisplayValue(nameof(InfoCaption))]
		[MessageBoxIcon(MessageBoxIcon.Asterisk)]
		[MessageBoxButtons(MessageBoxButtons.YesNo)]
		[MessageBoxDefaultButton(MessageBoxDefaultButton.Button1)]
		InfoYesNo,
	}
}
