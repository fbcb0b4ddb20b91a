namespace Ralsatra.Theme.Utility
{
    /// <summary>
    /// Absolute pack URIs of the images built into this assembly.
    /// </summary>
    internal static class UIResourceUris
    {
        private const string Images = "pack://application:,,,/Ralsatra.Theme;component/Resources/Images/";

        public const string ERROR_MESSAGE_ICON_URI = Images + "ErrorMessage.png";
        public const string INFO_MESSAGE_ICON_URI = Images + "InfoMessage.png";
        public const string WARNING_MESSAGE_ICON_URI = Images + "WarningMessage.png";
        public const string VALIDATION_ERROR_MESSAGE_ICON_URI = Images + "ValidationErrorMessage.png";
    }
}
