/*
 * Models partner-info hints with a header and up to three text lines, each with an optional icon
 * name. GetHintByType finds a hint of a given type in the partner info of the current model, and
 * GetHintSymbol turns an icon name into the symbol string to render.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>Подсказка из информации о партнёре (заголовок и до трёх строк текста с иконкой)</summary>
    [Serializable]
    [DataContract]
    public class Hint
    {
        [DataMember]
        public HintType Type { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public HintText Text1 { get; set; }

        [DataMember]
        public HintText Text2 { get; set; }

        [DataMember]
        public HintText Text3 { get; set; }

        public Hint(HintType type, string header, HintText text1, HintText text2, HintText text3)
        {
            Type = type;
            Header = header;
            Text1 = text1;
            Text2 = text2;
            Text3 = text3;
        }

        public static Hint GetHintByType(HintType type)
        {
            // Null when the model, its partner info or the hint list is missing.
            var hints = Engine.Instance.Model?.PartnerInfo?.Hints;
            // Returns the first hint of the type; later hints of the same type are never returned.
            return hints?.FirstOrDefault(hint => hint.Type == type);
        }

        /// <summary>Символ шрифта icon_fonts.ttf для иконки строки подсказки; null - иконки нет</summary>
        public static string GetHintSymbol(string imageName)
        {
            // Example: " x " gives "x"; null, empty or whitespace give null, meaning no icon.
            return string.IsNullOrWhiteSpace(imageName) ? null : imageName.Trim();
        }
    }

    /// <summary>
    /// One hint line: its text and the icon name passed to GetHintSymbol.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HintText
    {
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string ImageName { get; set; }

        public HintText(string value, string imageName)
        {
            Value = value;
            ImageName = imageName;
        }
    }
}
