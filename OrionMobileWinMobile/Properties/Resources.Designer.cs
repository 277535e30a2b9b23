namespace OrionMobileWinMobile.Properties {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает поддерживаемый кэшем экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OrionMobileWinMobile.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AuthorizationErrorString {
            get {
                return ResourceManager.GetString("AuthorizationErrorString", resourceCulture);
            }
        }
        
        internal static string CommandSendString {
            get {
                return ResourceManager.GetString("CommandSendString", resourceCulture);
            }
        }
        
        internal static string DataErrorString {
            get {
                return ResourceManager.GetString("DataErrorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на DropU.
        /// </summary>
        internal static System.Drawing.Bitmap DropU {
            get {
                object obj = ResourceManager.GetObject("DropU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string EndWorkString {
            get {
                return ResourceManager.GetString("EndWorkString", resourceCulture);
            }
        }
        
        internal static string ErrorString {
            get {
                return ResourceManager.GetString("ErrorString", resourceCulture);
            }
        }
        
        internal static string EventsAbsentMessage {
            get {
                return ResourceManager.GetString("EventsAbsentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-beginning.
        /// </summary>
        internal static System.Drawing.Bitmap media_beginning {
            get {
                object obj = ResourceManager.GetObject("media_beginning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-end.
        /// </summary>
        internal static System.Drawing.Bitmap media_end {
            get {
                object obj = ResourceManager.GetObject("media_end", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-fast-forward.
        /// </summary>
        internal static System.Drawing.Bitmap media_fast_forward {
            get {
                object obj = ResourceManager.GetObject("media_fast_forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-pause.
        /// </summary>
        internal static System.Drawing.Bitmap media_pause {
            get {
                object obj = ResourceManager.GetObject("media_pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-play.
        /// </summary>
        internal static System.Drawing.Bitmap media_play {
            get {
                object obj = ResourceManager.GetObject("media_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-rewind.
        /// </summary>
        internal static System.Drawing.Bitmap media_rewind {
            get {
                object obj = ResourceManager.GetObject("media_rewind", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-step-back.
        /// </summary>
        internal static System.Drawing.Bitmap media_step_back {
            get {
                object obj = ResourceManager.GetObject("media_step_back", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на media-step-forward.
        /// </summary>
        internal static System.Drawing.Bitmap media_step_forward {
            get {
                object obj = ResourceManager.GetObject("media_step_forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ParseErrorString {
            get {
                return ResourceManager.GetString("ParseErrorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на PlayU.
        /// </summary>
        internal static System.Drawing.Bitmap PlayU {
            get {
                object obj = ResourceManager.GetObject("PlayU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на ProcRecU.
        /// </summary>
        internal static System.Drawing.Bitmap ProcRecU {
            get {
                object obj = ResourceManager.GetObject("ProcRecU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RecordsAbsentMessage {
            get {
                return ResourceManager.GetString("RecordsAbsentMessage", resourceCulture);
            }
        }
        
        internal static string SelectProfileString {
            get {
                return ResourceManager.GetString("SelectProfileString", resourceCulture);
            }
        }
        
        internal static string SocketErrorString {
            get {
                return ResourceManager.GetString("SocketErrorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на StartRecU.
        /// </summary>
        internal static System.Drawing.Bitmap StartRecU {
            get {
                object obj = ResourceManager.GetObject("StartRecU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на TakeU.
        /// </summary>
        internal static System.Drawing.Bitmap TakeU {
            get {
                object obj = ResourceManager.GetObject("TakeU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на viewmag.
        /// </summary>
        internal static System.Drawing.Bitmap viewmag {
            get {
                object obj = ResourceManager.GetObject("viewmag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на viewmag-minus.
        /// </summary>
        internal static System.Drawing.Bitmap viewmag_minus {
            get {
                object obj = ResourceManager.GetObject("viewmag_minus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на viewmag-plus.
        /// </summary>
        internal static System.Drawing.Bitmap viewmag_plus {
            get {
                object obj = ResourceManager.GetObject("viewmag_plus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на xmag.
        /// </summary>
        internal static System.Drawing.Bitmap xmag {
            get {
                object obj = ResourceManager.GetObject("xmag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
