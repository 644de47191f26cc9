using alraRa.Attributes.Message;
using alraRa.Constants.Messages;
using alraRa.Constants.Utils;
using System.Windows.Forms;

namespace alraRa.Utils.Message {
	/// <summary>
	/// Служба отображения сообщений через <see cref="MessageBox"/>
	/// </summary>
	public class MessageBoxService : IMessageService {
		/// <summary>
		/// Показывает сообщение с заголовком, кнопками, иконкой и кнопкой по умолчанию типа сообщения
		/// </summary>
		public DialogResult Show(MessageType type, string message) {
			return MessageBox.Show(
				message,
				type.GetLocalizedDisplayValue(),
				EnumUtils.GetBaseAttribute(EnumUtils.GetCustomAttributes<MessageBoxButtonsAttribute>(type)).Value,
				EnumUtils.GetBaseAttribute(EnumUtils.GetCustomAttributes<MessageBoxIconAttribute>(type)).Value,
				EnumUtils.GetBaseAttribute(EnumUtils.GetCustomAttributes<MessageBoxDefaultButtonAttribute>(type)).Value
			);
		}
	}
}
