/*
 * Loads font files from the app's assets and maps font names used in markup to asset file names.
 * LoadTypeface keeps a process-wide cache keyed by file name, so after a successful load the asset
 * is not read again. FontType turns a markup name into an asset prefix plus flags for which bold
 * and italic variants exist, and GetAssetsFileName appends the matching suffix.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using BackendLibrary.LogFolder;
using Java.Lang;
using Java.Lang.Reflect;

namespace Frontend.Helpers
{
    class FontsLoader
    {
        public const string IconFontFilename = "icon_fonts.ttf";
        public const string CoinFontFilename = "coin_font.ttf";
        public const string ButtonFontFilename = "button_font.ttf";

        public static Typeface LoadTypeface(Context context, string typefaceFilename)
        {
            if (loadedFonts.ContainsKey(typefaceFilename))
            {
                return loadedFonts[typefaceFilename];
            }

            try
            {
                // A failed load returns Typeface.Default and is not cached, so the next call for
                // the same file tries the asset again.
                var typeface = Typeface.CreateFromAsset(context.Assets, typefaceFilename);
                loadedFonts.Add(typefaceFilename, typeface);

                return typeface;
            }
            catch (RuntimeException ex)
            {
                LpLogger.LOG_E("For some reason can't make typeface " + ex);
                return Typeface.Default;
            }
        }

        /// <summary>
        /// Static, so cached typefaces live for the whole process.
        /// </summary>
        static Dictionary<string, Typeface> loadedFonts = new Dictionary<string, Typeface>();
    }

    class FontType
    {
        /// <summary>
        /// Asset file name prefix that GetAssetsFileName extends with Bold, Italic and .ttf.
        /// </summary>
        string assetsRepresentation;
        string markupRepresentation;
        bool hasItalic;
        bool hasBold;
        bool hasBoldItalic;
        bool hasStandAlone;


        /// <summary>
        /// Private: instances come only from GetByMarkupRepresentation.
        /// </summary>
        FontType(string assetsRepresentation, string markupRepresentation, bool hasItalic, bool hasBold, bool hasBoldItalic, bool hasStandAlone)
        {
            this.assetsRepresentation = assetsRepresentation;
            this.markupRepresentation = markupRepresentation;
            this.hasItalic = hasItalic;
            this.hasBold = hasBold;
            this.hasBoldItalic = hasBoldItalic;
            this.hasStandAlone = hasStandAlone;  // for font like black.ttf or thin.ttf that has no BoldItalic 
        }

        public static FontType GetByMarkupRepresentation(string markupRepresentation)
        {
            // Families with a weight in the name, such as "light", are stand-alone files with an
            // optional Italic. "standard" and "condensed" are bare prefixes that always get a
            // suffix.
            switch (markupRepresentation)
            {
                case "buttons":
                    return new FontType("button_font", "buttons", false, false, false, true);
                case "delimiters":
                    return new FontType("delimiter_font", "delimiters", false, false, false, true);
                case "black":
                    return new FontType("Roboto-Black", "black", true, false, false, true);
                case "standard":
                    return new FontType("Roboto-", "standard", true, true, true, false);
                case "light":
                    return new FontType("Roboto-Light", "light", true, false, false, true);
                case "medium":
                    return new FontType("Roboto-Medium", "medium", true, false, false, true);
                case "regular":
                    return new FontType("Roboto-Regular", "regular", false, false, false, true);
                case "thin":
                    return new FontType("Roboto-Thin", "thin", true, false, false, true);

                case "condensed":
                    return new FontType("RobotoCondensed-", "condensed", true, true, true, false);
                case "condensed-light":
                    return new FontType("RobotoCondensed-Light", "condensed-light", true, false, false, true);
                case "condensed-regular":
                    return new FontType("RobotoCondensed-Regular", "condensed-regular", false, false, false, true);
            }
            // Unknown names, including null, fall back to the standard family.
            return new FontType("Roboto-", "standard", true, true, true, false);
        }

        public string GetAssetsFileName(bool isBold, bool isItalic)
        {
            // Examples: standard with bold and italic gives Roboto-BoldItalic.ttf. Light with bold
            // gives Roboto-Light.ttf because hasBold is false. Regular with italic gives
            // Roboto-Regular.ttf.
            var resultFilename = assetsRepresentation;
            if (isBold && hasBold)
                resultFilename += "Bold";
            if (isItalic && hasItalic)
                resultFilename += "Italic";
            // A family that is not stand-alone still gets a suffix when neither style is asked
            // for, so plain standard becomes Roboto-Italic.ttf.
            if (!isItalic && !isBold && !hasStandAlone) // Just because of we have no over fonts variation
                resultFilename += "Italic";  

            resultFilename += ".ttf";

            return resultFilename;
        }
    }
}
