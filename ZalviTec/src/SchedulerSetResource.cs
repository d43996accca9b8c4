/*
 * Looks up localized strings by fixed keys from the resource set named
 * ZalviTec.SchedulerSetResource, embedded in this assembly. A single ResourceManager is created on
 * first use and kept in a static field. Every string property passes the optional Culture override
 * to GetString, so setting Culture changes all later lookups at once. Seven properties return a
 * string per weekday, and the rest read keys matching their own names.
 */
using System.Text;
using System.Resources;

namespace ZalviTec {
    /// <summary>
    ///   一個強類型的資源類別，用於查詢當地語系化字串等等。
    /// </summary>
    // 這個類別是自動利用 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具來建立。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後
    // 重新執行 ResGen (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SchedulerSetResource {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs, then holds the manager reused by
        /// every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null unless Culture is set; a null culture makes GetString use the current thread's
        /// CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so an instance is never needed to read resources.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SchedulerSetResource() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取資源管理員。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager only on first access and returns the cached one afterward.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's namespace-qualified name;
                    // otherwise GetString throws MissingManifestResourceException when it finds no
                    // resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalviTec.SchedulerSetResource", typeof(SchedulerSetResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，針對所有
        ///   使用這個強類型資源類別的資源查閱，多載目前執行緒的 CurrentUICulture
        ///   屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Assigning null returns later lookups to the thread's current UI culture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each weekday property reads the key of the same name; GetString returns null if that key
        /// is absent for the culture and its fallbacks.
        /// </summary>
        internal static string FormatScheduler_Friday {
            get {
                return ResourceManager.GetString("FormatScheduler_Friday", resourceCulture);
            }
        }
        
        internal static string FormatScheduler_Monday {
            get {
                return ResourceManager.GetString("FormatScheduler_Monday", resourceCulture);
            }
        }
        
        internal static string FormatScheduler_Saturday {
            get {
                return ResourceManager.GetString("FormatScheduler_Saturday", resourceCulture);
            }
        }
        
        internal static string FormatScheduler_Sunday {
            get {
                return ResourceManager.GetString("FormatScheduler_Sunday", resourceCulture);
            }
        }
        
        internal static string FormatScheduler_Thursday {
            get {
                return ResourceManager.GetString("FormatScheduler_Thursday", resourceCulture);
            }
        }
        
        internal static string FormatScheduler_Tuesday {
            get {
                return ResourceManager.GetString("FormatScheduler_Tuesday", resourceCulture);
            }
        }
        
        internal static string FormatScheduler_Wednesday {
            get {
                return ResourceManager.GetString("FormatScheduler_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read the same way as the weekday strings: one key per property through the shared
        /// manager and culture.
        /// </summary>
        internal static string FormatSchedulerI01 {
            get {
                return ResourceManager.GetString("FormatSchedulerI01", resourceCulture);
            }
        }
        
        internal static string FormatSchedulerI02 {
            get {
                return ResourceManager.GetString("FormatSchedulerI02", resourceCulture);
            }
        }
        
        internal static string FormatSchedulerI03 {
            get {
                return ResourceManager.GetString("FormatSchedulerI03", resourceCulture);
            }
        }
        
        internal static string FormatSchedulerI04 {
            get {
                return ResourceManager.GetString("FormatSchedulerI04", resourceCulture);
            }
        }
        
        internal static string FormatSchedulerI05 {
            get {
                return ResourceManager.GetString("FormatSchedulerI05", resourceCulture);
            }
        }
        
        internal static string FormatSchedulerI06 {
            get {
                return ResourceManager.GetString("FormatSchedulerI06", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern; renaming a key in the resource file without changing the string
        /// here makes the property return null.
        /// </summary>
        internal static string FormatSchedulerU01 {
            get {
                return ResourceManager.GetString("FormatSchedulerU01", resourceCulture);
            }
        }
        
        internal static string FormatSchedulerU02 {
            get {
                return ResourceManager.GetString("FormatSchedulerU02", resourceCulture);
            }
        }
    }
}
