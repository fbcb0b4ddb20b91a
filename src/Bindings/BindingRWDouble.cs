namespace Ralsatra.Theme.Bindings
{
    #region Using Directives

    using System.ComponentModel;
    using System.Windows.Data;

    #endregion

    /// <summary>
    ///   Specialized binding with pre-defined values leading to a readable code representation.
    /// </summary>
    public class BindingRWDouble : Binding
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="BindingRWDouble" /> class.
        /// </summary>
        public BindingRWDouble()
        {
            // Both constructors run the same setup, so a binding created without a path and given
            // one later still gets the same defaults and rule.
            this.Initialize();
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="BindingRWDouble" /> class.
        /// </summary>
        /// <param name="path"> The path to the binding. </param>
        public BindingRWDouble(string path)
            : base(path)
        {
            this.Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets a value indicating whether the binding engine continually validates the data bound in this binding.
        /// </summary>
        [DefaultValue(true)]
        public new bool ValidatesOnDataErrors
        {
            // These new members only forward to the base, so code holding a plain Binding
            // reference reaches the same values. They exist to carry DefaultValue attributes that
            // match Initialize.
            get
            {
                return base.ValidatesOnDataErrors;
            }

            set
            {
                base.ValidatesOnDataErrors = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the binding allows any exceptions thrown by source property getters to propagate or whether
        ///   the binding consumes such exceptions.
        /// </summary>
        [DefaultValue(true)]
        public new bool ValidatesOnExceptions
        {
            get
            {
                return base.ValidatesOnExceptions;
            }

            set
            {
                base.ValidatesOnExceptions = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the binding provides notification on source validation errors.
        /// </summary>
        [DefaultValue(true)]
        public new bool NotifyOnValidationError
        {
            get
            {
                return base.NotifyOnValidationError;
            }

            set
            {
                base.NotifyOnValidationError = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether this binding raises a SourceUpdated event after it transfers a value from the binding target to
        ///   the binding source.
        /// </summary>
        [DefaultValue(true)]
        public new bool NotifyOnSourceUpdated
        {
            get
            {
                return base.NotifyOnSourceUpdated;
            }

            set
            {
                base.NotifyOnSourceUpdated = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating the direction of the data flow.
        /// </summary>
        [DefaultValue(BindingMode.TwoWay)]
        public new BindingMode Mode
        {
            get
            {
                return base.Mode;
            }

            set
            {
                base.Mode = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value that determines the timing of binding source updates.
        /// </summary>
        [DefaultValue(System.Windows.Data.UpdateSourceTrigger.PropertyChanged)]
        public new UpdateSourceTrigger UpdateSourceTrigger
        {
            get
            {
                return base.UpdateSourceTrigger;
            }

            set
            {
                base.UpdateSourceTrigger = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Does the initialization.
        /// </summary>
        private void Initialize()
        {
            // A Binding rejects changes once it is in use, so all defaults are set here in the
            // constructor. Each value must equal the DefaultValue attribute on its member.
            // Otherwise a value equal to the attribute is left out when serialized and comes back
            // as the value set here.
            this.Mode = BindingMode.TwoWay;
            this.ValidatesOnDataErrors = true;
            this.ValidatesOnExceptions = true;
            this.NotifyOnValidationError = true;
            this.NotifyOnSourceUpdated = true;
            // PropertyChanged pushes and validates on every keystroke, so partial input such as
            // "-" or "1e" is shown as an error while typing.
            this.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Added once per instance. The rule only checks that the text parses as a double; the
            // parsed number is not handed on.
            this.ValidationRules.Add(new ValidationRuleDouble());
        }

        #endregion
    }
}
