using alraRa.Constants.Messages;
using System.Windows.Forms;

namespace alraRa.Utils.Message {
	/// <summary>
	/// Интерфейс службы отображения сообщений
	/// </summary>
	public interface IMessageService {
		/// <summary>
		/// The type supplies the caption, icon, buttons and default button; the result reports
		/// which button was pressed.
		/// </summary>
		DialogResult Show(MessageType type, string message);
	}
}
