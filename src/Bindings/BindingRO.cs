/*
 * Preset WPF binding for read-only display: both constructors call Initialize, which sets one-way
 * flow and IDataErrorInfo validation, so markup need not repeat them.
 */
using System.ComponentModel;
using System.Windows.Data;

namespace Ralsatra.Theme.Bindings
{
	public class BindingRO : Binding
	{
		#region Constructors

		public BindingRO()
		{
			Initialize();
		}

		public BindingRO(string path)
			: base(path)
		{
			Initialize();
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// The attribute only informs serializers and designers; Initialize is what actually sets
		/// the value.
		/// </summary>
		[DefaultValue(BindingMode.OneWay)]
		public new BindingMode Mode
		{
			get { return base.Mode;}
			set { base.Mode = value;}
		}

		#endregion Public Properties

		#region Private Methods

		private void Initialize()
		{
			Mode = BindingMode.OneWay;
			ValidatesOnDataErrors = true;
		}

		#endregion Private Methods
	}
}
