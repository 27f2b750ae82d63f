/*
 * Wires the view models to their services through the default SimpleIoc container. The static
 * constructor runs once, before the locator is first used, and registers either the design-time or
 * the runtime data services, leaving any earlier registration in place. At runtime the engine
 * objects those services need come only from Init, so Init must run before Edit or Manager is
 * first read.
 */
using System.Windows;
using Serilog;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Hitachi.Expert;
using Cydevex.Voices.Hitachi.GUI.Model;
using Cydevex.Voices.Hitachi.WPF.Properties;

namespace Cydevex.Voices.Hitachi.GUI.ViewModel
{
	public class ViewModelLocator
	{
		static ViewModelLocator()
		{
			if (ViewModelBase.IsInDesignModeStatic)
			{
				// Create design time view services and models
				if (!SimpleIoc.Default.IsRegistered<SymDictionaryManager>())
				{
					// In design mode the engine objects resolve to null, so the design data
					// services can be built without a running engine.
					SimpleIoc.Default.Register<SymDictionaryManager>(() => { return null; });
				}
				if (!SimpleIoc.Default.IsRegistered<HitVoiceControl>())
				{
					SimpleIoc.Default.Register<HitVoiceControl>(() => { return null; });
				}
				if (!SimpleIoc.Default.IsRegistered<IHitachiSetting>())
				{
					SimpleIoc.Default.Register<IHitachiSetting>(() => { return null; });
				}
				if (!SimpleIoc.Default.IsRegistered<SymbolDialogFactory>())
				{
					SimpleIoc.Default.Register<SymbolDialogFactory>(() => { return null; });
				}

				if (!SimpleIoc.Default.IsRegistered<IManagerDataService>())
				{
					SimpleIoc.Default.Register<IManagerDataService, DesignManagerDataService>();
				}
				if (!SimpleIoc.Default.IsRegistered<IEditDataService>())
				{
					SimpleIoc.Default.Register<IEditDataService, DesignEditDataService>();
				}
			}
			else
			{
				if (!SimpleIoc.Default.IsRegistered<IManagerDataService>())
				{
					SimpleIoc.Default.Register<IManagerDataService, ManagerDataService>();
				}
				if (!SimpleIoc.Default.IsRegistered<IEditDataService>())
				{
					SimpleIoc.Default.Register<IEditDataService, EditDataService>();
				}
			}

			// Both view models are registered unconditionally; SimpleIoc builds each one once, and
			// the Edit and Manager getters return that same instance on every read.
			SimpleIoc.Default.Register<ManagerViewModel>();
			SimpleIoc.Default.Register<EditViewModel>();
		}

		public EditViewModel Edit
		{
			get
			{
				return SimpleIoc.Default.GetInstance<EditViewModel>();
			}
		}

		public ManagerViewModel Manager
		{
			get
			{
				return SimpleIoc.Default.GetInstance<ManagerViewModel>();
			}
		}
		
		public static void Cleanup()
		{
		}

		/// <summary>
		/// Each registration is removed and added again, so a later Init call replaces the previous
		/// objects for anything resolved afterwards.
		/// </summary>
		public static void Init(SymDictionaryManager sd, HitVoiceControl hvc, SymbolDialogFactory dialog)
		{
            if (SimpleIoc.Default.IsRegistered<SymDictionaryManager>())
            {
                SimpleIoc.Default.Unregister<SymDictionaryManager>();
            }
            SimpleIoc.Default.Register<SymDictionaryManager>(() => { return sd; });

            if (SimpleIoc.Default.IsRegistered<HitVoiceControl>())
			{
				SimpleIoc.Default.Unregister<HitVoiceControl>();
			}
			SimpleIoc.Default.Register<HitVoiceControl>(() => { return hvc; });
			if (SimpleIoc.Default.IsRegistered<IHitachiSetting>())
			{
				SimpleIoc.Default.Unregister<IHitachiSetting>();
			}

			// The setting is read from the voice control when it is resolved, not when Init runs.
			SimpleIoc.Default.Register<IHitachiSetting>(() => { return hvc.Setting; });
			if (SimpleIoc.Default.IsRegistered<SymbolDialogFactory>())
			{
				SimpleIoc.Default.Unregister<SymbolDialogFactory>();
			}

			SimpleIoc.Default.Register<SymbolDialogFactory>(() => { return dialog; });
		}
	}
}
