/*
 * A message offering a list of districts with Select and negative buttons. When Select is pressed,
 * it reads the chosen name from the front-end message, maps it to a district id and passes that id
 * to the backend. It also provides the district list sorted for display and filtered by typed
 * text.
 */
using System.Collections.Generic;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Utils.i18n;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.EngineFolder;

namespace TorriDor
{
    public class DistictSelectorMessage : Message
    {
        public List<District> Districts { get; set; }
        public bool IsFirstLaunchMessage { get; set; }

        public DistictSelectorMessage(string text, List<District> districts, string negativeButtonText,
            System.Action negativeButtonClick, bool isFirstLaunchMessage) : base(text, null, -1L, 0L)
        {
            IsFirstLaunchMessage = isFirstLaunchMessage;
            Districts = districts;
            SetNegativeButton(negativeButtonText, negativeButtonClick);
            // The first district whose Name equals the answer gives the id, and -1 means no match.
            // Nothing is passed on when no district matched, or when the id equals the selected
            // city id and a negative button text exists.
            SetPositiveButton(I18N.SELECT, () =>
            {
                string answer = (FrontendMessage as ISmartSelectCityMessage).GetSelectedAnswer();
                LpLogger.LOG_I("Selected district is: " + answer);
                var distrId = -1;

                foreach (var district in districts.Where(district => district.Name == answer))
                {
                    distrId = district.Id;
                    break;
                }

                if (Engine.Instance.Model.SelectedCityId == distrId && !string.IsNullOrWhiteSpace(negativeButtonText))
                    return;

                if (distrId == -1)
                    return;

                LpBackend.Instance.OnSelectedOnSelectCityMessage(distrId);
            });
        }

        /// <summary>
        /// Featured districts come first, ordered by District.PriorityComparator, followed by the
        /// others in alphabetical order.
        /// </summary>
        public List<District> GetSortedDistricts()
        {
            List<District> regularDistricts = new List<District>();
            regularDistricts.AddRange(Districts.Where(district => !district.IsFeaturedDistrict()));
            regularDistricts = regularDistricts.OrderBy(district => district.Name).ToList();
            List<District> featuredDistricts = new List<District>();
            featuredDistricts.AddRange(Districts.Where(district => district.IsFeaturedDistrict()));
            featuredDistricts.Sort(District.PriorityComparator);
            List<District> sortedDistricts = new List<District>();
            sortedDistricts.AddRange(featuredDistricts);
            sortedDistricts.AddRange(regularDistricts);
            return sortedDistricts;
        }

        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateSmartSelectDistrictMessage(this);
        }

        /// <summary>
        /// The text must keep at least one non-space character after trimming, because text[0] is
        /// read. A name matches if it starts with the text in any case, or contains the capitalized
        /// form anywhere, so "north" matches both "Northgate" and "Upper North".
        /// </summary>
        public List<District> GetSortedDistrictsBySubstring(string text)
        {
            text = text.Trim(' ');
            List<District> list = new List<District>();
            string upperLowerText = char.ToUpper(text[0]) + text.Substring(1).ToLower();
            list.AddRange(Districts.Where(
                    district => district.Name.ToLower().StartsWith(text.ToLower()) || district.Name.Contains(upperLowerText)));
            return list.OrderBy(district => district.Name).ToList();
        }
    }
}
