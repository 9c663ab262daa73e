/*
 * Root selector of the production module. It creates one controller selector per device type,
 * lists them as options and persists their configurations together. Reading PersistentData
 * snapshots each selector's current Configuration. Assigning it restores each section on its own
 * through Restore, so a failed section keeps its defaults without blocking the rest. Each section
 * goes to the SetConfiguration overload that matches its static type, which skips null and
 * validates before assigning.
 */
namespace Belvovex.Devices.Production
{
    using Belvovex.Common.Selectors;
    using Belvovex.Devices.Common;
    using Belvovex.Devices.Configuration;
    using Belvovex.Devices.Production.Enip2M;
    using Belvovex.Devices.Production.Enip3;
    using Belvovex.Devices.Production.Enmv3;
    using Belvovex.Devices.Production.Pdc;
    using Belvovex.Devices.Production.Enmv;

    public class ProductionModuleSelector : ModuleSelectorBase<ProductionPersistentData>
    {
        private Enip2MProductionControllerSelector _enip2MSelector;
        private Enip3ProductionControllerSelector _enip3Selector;
        private Enmv3ProductionControllerSelector _enmv3Selector;
        private PdcProductionControllerSelector _pdcSelector;
        private EnmvProductionControllerSelector _enmvSelector;

        public ProductionModuleSelector()
            : base("[Производство]", "Устройство")
        {
            _enip2MSelector = new Enip2MProductionControllerSelector();
            _enip3Selector = new Enip3ProductionControllerSelector();
            _enmv3Selector = new Enmv3ProductionControllerSelector();
            _pdcSelector = new PdcProductionControllerSelector();
            _enmvSelector = new EnmvProductionControllerSelector();

            // Options appear in this order, which differs from the order of the fields.
            AddOption(_enip2MSelector);
            AddOption(_enmvSelector);
            AddOption(_enip3Selector);
            AddOption(_enmv3Selector);
            AddOption(_pdcSelector);
        }

        /// <summary>
        /// Null means the section is absent, so the selector keeps its current configuration. A
        /// value is assigned only when validation passes. A validator may also throw, and Restore
        /// handles that.
        /// </summary>
        private void SetConfiguration(Enip2MPersistentConfiguration value)
        {
            if (value == null)
            {
                return;
            }

            var validator = new Enip2MPersistentConfigurationValidator();

            if (validator.Validate(value).Passed)
            {
                _enip2MSelector.Configuration = value;
            }
        }

        private void SetConfiguration(Enip3PersistentConfiguration value)
        {
            if (value == null)
            {
                return;
            }

            var validator = new Enip3PersistentConfigurationValidator();

            if (validator.Validate(value).Passed)
            {
                _enip3Selector.Configuration = value;
            }
        }

        private void SetConfiguration(Enmv3PersistentConfiguration value)
        {
            if (value == null)
            {
                return;
            }

            var validator = new Enmv3PersistentConfigurationValidator();

            // This validator throws ConfigurationException on a null WriteOnce or MacAddress, so
            // such data ends in Restore's catch rather than in a failed Passed check.
            if (validator.Validate(value).Passed)
            {
                _enmv3Selector.Configuration = value;
            }
        }

        private void SetConfiguration(PdcPersistentConfiguration value)
        {
            if (value == null)
            {
                return;
            }

            var validator = new PdcPersistentConfigurationValidator();

            if (validator.Validate(value).Passed)
            {
                _pdcSelector.Configuration = value;
            }
        }

        private void SetConfiguration(EnmvPersistentConfiguration value)
        {
            if (value == null)
            {
                return;
            }

            var validator = new EnmvPersistentConfigurationValidator();

            if (validator.Validate(value).Passed)
            {
                _enmvSelector.Configuration = value;
            }
        }

        public override string Name
        {
            get { return "Belvovex.Devices.Production"; }
        }

        protected override ProductionPersistentData PersistentData
        {
            get
            {
                // Each property is the selector's live Configuration. For the Enmv3 section that
                // is a new wrapper around the settings controller's object.
                return new ProductionPersistentData
                {
                    Enip2M = _enip2MSelector.Configuration,
                    Enip3 = _enip3Selector.Configuration,
                    Enmv3 = _enmv3Selector.Configuration,
                    Pdc = _pdcSelector.Configuration,
                    Enmv = _enmvSelector.Configuration
                };
            }

            set
            {
                // value is read inside each lambda, so a null value makes the first call throw
                // NullReferenceException, which Restore does not catch.
                Restore(() => SetConfiguration(value.Enip2M));
                Restore(() => SetConfiguration(value.Enip3));
                Restore(() => SetConfiguration(value.Enmv3));
                Restore(() => SetConfiguration(value.Pdc));
                Restore(() => SetConfiguration(value.Enmv));
            }
        }

        /// <summary>
        /// The validators throw ConfigurationException for a bad section, MacAddress.Parse a
        /// FormatException for a bad stored MAC; it is skipped here, so the section keeps its
        /// defaults and the sections after it are still restored.
        /// </summary>
        private static void Restore(System.Action setConfiguration)
        {
            // Any other exception type reaches the caller and stops the setter before the later
            // sections are restored.
            try
            {
                setConfiguration();
            }
            catch (System.Exception e) when (e is ConfigurationException || e is System.FormatException)
            {
            }
        }
    }

    /// <summary>
    /// One property per device section; a section left null is skipped on restore.
    /// </summary>
    public class ProductionPersistentData
    {
        public Enip2MPersistentConfiguration Enip2M { get; set; }
        public Enip3PersistentConfiguration Enip3 { get; set; }
        public Enmv3PersistentConfiguration Enmv3 { get; set; }
        public PdcPersistentConfiguration Pdc { get; set; }
        public EnmvPersistentConfiguration Enmv { get; set; }
    }
}
