/*
 * Builds the device selector from loaded modules: Initialize registers each module with the
 * application, adds it as an option and selects the first option.
 */
using Es.Common.Selectors;
using Belvovex.Devices.Common;

namespace BriroNix{
    public class ModuleSelector : DeviceControllerSelector, IContainController
    {
        private IApplication _application;

        /// <summary>
        /// Выбранный модуль устройства
        /// </summary>
        public virtual IModule SelectedModule
        {
            get { return SelectedOption as IModule; }
        }

        public ModuleSelector(IApplication application)
            : base("-", "Прибор")
        {
            _application = application;
        }

        public void Initialize(System.Collections.Generic.IEnumerable<IModule> modules)
        {
            foreach (var module in modules)
            {
                module.Register(_application);
                AddOption(module as CascadingSelector);
            }

            // With no modules, a placeholder option keeps Options non-empty, so selecting
            // Options[0] does not fail.
            if (Options.Count == 0)
                AddOption(new CascadingSelector("Модули устройств не обнаружены"));

            SelectedOption = Options[0];
        }
    }
}
