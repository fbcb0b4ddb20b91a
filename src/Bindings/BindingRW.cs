/*
 * Preset WPF binding for editable fields: both constructors call Initialize, which sets two-way
 * flow, validation on data errors and exceptions, and validation and source-updated notifications,
 * so markup only needs a path.
 */
using System.ComponentModel;
using System.Windows.Data;

namespace Ralsatra.Theme.Bindings
{
	public class BindingRW : Binding
	{
		#region Constructors

		public BindingRW()
		{
			Initialize();
		}

		public BindingRW(string path)
			: base(path)
		{
			Initialize();
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Each shadowing property just forwards to the base; it exists so its DefaultValue
		/// attribute matches what Initialize sets, letting serializers omit values left unchanged.
		/// </summary>
		[DefaultValue(true)]
		public new bool ValidatesOnDataErrors
		{
			get { return base.ValidatesOnDataErrors; }
			set { base.ValidatesOnDataErrors = value; }
		}

		[DefaultValue(true)]
		public new bool ValidatesOnExceptions
		{
			get { return base.ValidatesOnExceptions; }
			set { base.ValidatesOnExceptions = value; }
		}

		[DefaultValue(true)]
		public new bool NotifyOnValidationError
		{
			get { return base.NotifyOnValidationError; }
			set { base.NotifyOnValidationError = value; }
		}

		[DefaultValue(true)]
		public new bool NotifyOnSourceUpdated
		{
			get { return base.NotifyOnSourceUpdated; }
			set { base.NotifyOnSourceUpdated = value; }
		}

		[DefaultValue(BindingMode.TwoWay)]
		public new BindingMode Mode
		{
			get { return base.Mode; }
			set { base.Mode = value; }
		}

		[DefaultValue(UpdateSourceTrigger.PropertyChanged)]
		public new UpdateSourceTrigger UpdateSourceTrigger
		{
			get { return base.UpdateSourceTrigger; }
			set { base.UpdateSourceTrigger = value; }
		}

		#endregion Public Properties

		#region Private Methods

		private void Initialize()
		{
			Mode = BindingMode.TwoWay;
			ValidatesOnDataErrors = true;
			ValidatesOnExceptions = true;
			NotifyOnValidationError = true;
			NotifyOnSourceUpdated = true;
			// PropertyChanged pushes every edit to the source at once rather than on focus loss,
			// so in a text box validation runs on each keystroke.
			UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
		}

		#endregion Private Methods
	}
}
