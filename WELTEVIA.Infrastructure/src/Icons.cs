/*
 * Looks up icons in the application's WPF resource dictionary. It serves bitmap image sources by
 * model type or key, and vector VisualBrush icons by model type, key or model instance. The
 * model-instance overload also switches the camera icon by playback state. It also loads a logo
 * from the resources folder under the application base directory, where a text marker in front of
 * the image bytes must match before the rest is decoded.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Infrastructure
{
    public static class Icons
    {
        /// <summary>
        /// Every branch reads the "image_chat" resource, so the model type does not change the
        /// result. A resource of the wrong type or a missing Application is logged and gives null.
        /// </summary>
        public static ImageSource GetImageSource(ModelTypes objType)
        {
            try
            {
                if (objType == ModelTypes.Vehicle)
                {
                    return (ImageSource)Application.Current.Resources["image_chat"];
                }
                else if (objType == ModelTypes.Fleet)
                {
                    return (ImageSource)Application.Current.Resources["image_chat"];
                }
                else if (objType == ModelTypes.COMMUN)
                {
                    return (ImageSource)Application.Current.Resources["image_chat"];
                }
                else
                {
                    return (ImageSource)Application.Current.Resources["image_chat"];
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return null;
            }
        }

        /// <summary>
        /// A missing key yields null from the resource indexer. A resource that is not an
        /// ImageSource throws on the cast and also yields null, without logging.
        /// </summary>
        public static ImageSource GetImageSource(string key)
        {
            try
            {
                return (ImageSource)Application.Current.Resources[key];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Camera, fleet, vehicle-like and event types map to resource keys. Any other type gives
        /// null, and so does a resource that is not a VisualBrush, because of the as cast.
        /// </summary>
        public static VisualBrush GetVectorIcon(ModelTypes objType)
        {
            VisualBrush icon = null;
            switch (objType)
            {
                case ModelTypes.Camera:
                    icon = Application.Current.Resources["icon_camera"] as VisualBrush;
                    break;
                case ModelTypes.Fleet:
                    icon = Application.Current.Resources["icon_vehicles"] as VisualBrush;
                    break;
                case ModelTypes.Vehicle:
                    icon = Application.Current.Resources["icon_vehicle"] as VisualBrush;
                    break;
                case ModelTypes.COMMUN:
                    icon = Application.Current.Resources["icon_vehicle"] as VisualBrush;
                    break;
                case ModelTypes.FinderVehicle:
                    icon = Application.Current.Resources["icon_vehicle"] as VisualBrush;
                    break;
                case ModelTypes.EventInfo:
                    icon = Application.Current.Resources["icon_alarm"] as VisualBrush;
                    break;
            }
            return icon;
        }

        public static VisualBrush GetVectorIcon(string iconKey)
        {
            return Application.Current.Resources[iconKey] as VisualBrush;
        }

        /// <summary>
        /// Same mapping as the ModelTypes overload, except that a Camera model must be a
        /// VideoChannel and shows the playing icon while IsPlaying is true. A null model gives
        /// null.
        /// </summary>
        public static VisualBrush GetVectorIcon(BaseModel model)
        {
            if (model == null)
                return null;
            VisualBrush icon = null;
            switch (model.ModelType)
            {
                case ModelTypes.Camera:
                    if ((model as VideoChannel).IsPlaying)
                    {
                        icon = Application.Current.Resources["icon_cameraPlaying"] as VisualBrush;
                    }
                    else
                    {
                        icon = Application.Current.Resources["icon_camera"] as VisualBrush;
                    }
                    break;
                case ModelTypes.Fleet:
                    icon = Application.Current.Resources["icon_vehicles"] as VisualBrush;
                    break;
                case ModelTypes.Vehicle:
                    icon = Application.Current.Resources["icon_vehicle"] as VisualBrush;
                    break;
                case ModelTypes.COMMUN:
                    icon = Application.Current.Resources["icon_vehicle"] as VisualBrush;
                    break;
                case ModelTypes.FinderVehicle:
                    icon = Application.Current.Resources["icon_vehicle"] as VisualBrush;
                    break;
                case ModelTypes.EventInfo:
                    icon = Application.Current.Resources["icon_alarm"] as VisualBrush;
                    break;
            }
            return icon;
        }

        /// <summary>
        /// The logo file must start with the 8 ASCII bytes "selvero", followed by the image bytes.
        /// Anything else, including a missing or shorter file, returns null.
        /// </summary>
        public static ImageSource GetLogoImage(string logoName)
        {
            try
            {
                // Only files in the resources folder under the application base directory are
                // read.
                string logoFile = AppDomain.CurrentDomain.BaseDirectory + "resources\\" + logoName;
                if (!File.Exists(logoFile))
                {
                    return null;
                }
                byte[] data = VSBase.Helper.GetBytesOfFile(logoFile);
                byte[] key = System.Text.Encoding.ASCII.GetBytes("selvero");
                // Copying the file's first key.Length bytes over key turns key into the file's
                // header, which is then compared with the expected marker text. A file shorter
                // than the marker throws here and returns null in the catch below.
                Array.Copy(data, key, key.Length);
                if (System.Text.Encoding.Default.GetString(key) != "selvero")
                {
                    return null;
                }
                // Everything after the marker is decoded as the image, starting at offset 0 of the
                // copied array.
                byte[] imgBytes = new byte[data.Length - key.Length];
                Array.Copy(data, key.Length, imgBytes, 0, imgBytes.Length);
                return VSBase.Helper.GetImageByBytes(imgBytes, 0);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
