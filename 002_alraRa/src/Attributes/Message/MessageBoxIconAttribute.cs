/*
 * Attaches a fixed MessageBoxIcon to a field; each MessageType member carries one.
 */
using System;
using System.Windows.Forms;

namespace alraRa.Attributes.Message {
	/// <summary>
	/// Атрибут иконки в <see cref="MessageBox"/>
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MessageBoxIconAttribute: Attribute {
		public MessageBoxIconAttribute(MessageBoxIcon value) {
			Value = value;
		}

		public MessageBoxIcon Value { get; }

		/// <summary>
		/// Gives the icon's enum name through Enum.ToString.
		/// </summary>
		public override string ToString() {
			return Value.ToString();
		}
	}
}
