/*
 * Sets up the dependency container that the views and ImportFilter use to get view models. The
 * static constructor registers either the design-time or the runtime services, then all view
 * models. At runtime, Init must supply the voice control, settings, importer and exporter before
 * the services are first resolved, because the service constructors take these as parameters. The
 * main and import view models are cached by the container, while each dialog view model is created
 * anew on every get.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Nuance.GUI.Dialog;
using Cydevex.Voices.Nuance.GUI.Model;
using Cydevex.Voices.Nuance.UserDictionary;
using System.Windows;

namespace Cydevex.Voices.Nuance.GUI.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        static ViewModelLocator()
        {
            // ServiceLocator.Current resolves from the same SimpleIoc container, so both access
            // paths share registrations and cached instances.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            if (ViewModelBase.IsInDesignModeStatic)
            {
                // Create design time view services and models
                SimpleIoc.Default.Register<INuanceService, DesignNuanceService>();
                SimpleIoc.Default.Register<IHitvoiceService, DesignHitvoiceService>();
            }
            else
            {
                // Create run time view services and models
                SimpleIoc.Default.Register<INuanceService, NuanceService>();
                SimpleIoc.Default.Register<IHitvoiceService, HitvoiceService>();
            }
            // View models are built through constructor injection, so NuanceDictionaryViewModel
            // receives the registered IHitvoiceService and INuanceService.
            SimpleIoc.Default.Register<NuanceDictionaryViewModel>();
            SimpleIoc.Default.Register<OrthographicDialogViewModel>();
            SimpleIoc.Default.Register<PhoneticDialogViewModel>();
            SimpleIoc.Default.Register<PinyinDialogViewModel>();
            SimpleIoc.Default.Register<ImportFilterViewModel>();
            // Passing true creates the DialogManager at once, so it listens for add and edit
            // messages before any view model sends one.
            SimpleIoc.Default.Register<DialogManager>(true);
        }

        public static void Init(HitVoiceControl hvc, INuanceSetting ns, INuanceImporter imp, INuanceExporter exp)
        {
            // Each dependency is unregistered before it is registered again, so a repeated Init
            // call replaces the objects. Instances the container has already built keep the
            // objects they were created with.
            if (SimpleIoc.Default.IsRegistered<HitVoiceControl>()){
                SimpleIoc.Default.Unregister<HitVoiceControl>();
            }
            SimpleIoc.Default.Register(() => hvc);

            if (SimpleIoc.Default.IsRegistered<INuanceSetting>())
            {
                SimpleIoc.Default.Unregister<INuanceSetting>();
            }
            SimpleIoc.Default.Register(() => ns);

            if (SimpleIoc.Default.IsRegistered<INuanceImporter>())
            {
                SimpleIoc.Default.Unregister<INuanceImporter>();
            }
            SimpleIoc.Default.Register(() => imp);

            if (SimpleIoc.Default.IsRegistered<INuanceExporter>())
            {
                SimpleIoc.Default.Unregister<INuanceExporter>();
            }
            SimpleIoc.Default.Register(() => exp);
        }

        /// <summary>
        /// Gets the NuanceDictionaryViewModel property.
        /// </summary>
        public NuanceDictionaryViewModel NuanceDictionaryViewModel
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NuanceDictionaryViewModel>();
            }
        }

        /// <summary>
        /// Gets the OrthographicDialogViewModel property.
        /// </summary>
        public OrthographicDialogViewModel OrthographicDialogViewModel
        {
            get
            {
                // Without caching, each get returns a new view model, so no state carries over
                // between gets.
                return SimpleIoc.Default.GetInstanceWithoutCaching<OrthographicDialogViewModel>();
            }
        }

        /// <summary>
        /// Gets the PhoneticDialogViewModel property.
        /// </summary>
        public PhoneticDialogViewModel PhoneticDialogViewModel
        {
            get
            {
                return SimpleIoc.Default.GetInstanceWithoutCaching<PhoneticDialogViewModel>();
            }
        }

        /// <summary>
        /// Gets the PinyinDialogViewModel property.
        /// </summary>
        public PinyinDialogViewModel PinyinDialogViewModel
        {
            get
            {
                return SimpleIoc.Default.GetInstanceWithoutCaching<PinyinDialogViewModel>();
            }
        }

        /// <summary>
        /// Gets the ImportFilterViewModel property.
        /// </summary>
        public ImportFilterViewModel ImportFilterViewModel
        {
            get
            {
                // Cached: every get, including the one in ImportFilter.Filter, returns the same
                // instance, so Reset and Result work on the object the container hands to all
                // other callers.
                return SimpleIoc.Default.GetInstance<ImportFilterViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
