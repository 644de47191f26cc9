/*
 * Attaches a fixed MessageBoxButtons choice to a field, as each MessageType member carries one.
 */
using System;
using System.Windows.Forms;

namespace alraRa.Attributes.Message {
	/// <summary>
	/// Атрибут кнопок в <see cref="MessageBox"/>
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MessageBoxButtonsAttribute : Attribute {
		public MessageBoxButtonsAttribute(MessageBoxButtons value) {
			Value = value;
		}

		public MessageBoxButtons Value { get; }

		/// <summary>
		/// Returns the button set's enum member name, such as "YesNo".
		/// </summary>
		public override string ToString() {
			return Value.ToString();
		}
	}
}
