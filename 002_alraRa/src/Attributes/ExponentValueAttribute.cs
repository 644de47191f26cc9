using System;

namespace alraRa.Attributes {
	/// <summary>
	/// Атрибут степени числа 1024, которую обозначает единица измерения
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ExponentValueAttribute : Attribute {
		public ExponentValueAttribute(int value) {
			Value = value;
		}

		public int Value { get; }
	}
}
