using System;
using System.Windows.Forms;

namespace alraRa.Attributes.Message {
	/// <summary>
	/// Атрибут кнопки в <see cref="MessageBox"/>, которая была выбрана по умолчанию
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MessageBoxDefaultButtonAttribute : Attribute {
		/// <summary>
		/// Stored so that a message type can choose which button is focused when the MessageBox
		/// opens.
		/// </summary>
		public MessageBoxDefaultButtonAttribute(MessageBoxDefaultButton value) {
			Value = value;
		}

		public MessageBoxDefaultButton Value { get; }

		public override string ToString() {
			return Value.ToString();
		}
	}
}
