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
            SetPositiveButton(I18N.SELECT, () =>
            {
                string answer = (FrontendMessage as ISmartSelectCityMessage).GetSelectedAnswer();
                LpLogger.LOG_I("Selected district is: " + answer);
                var distrId = -1;

                foreach (var city in districts.Where(city => city.Name == answer))
                {
                    distrId = city.Id;
                    break;
                }

                if (Engine.Instance.Model.SelectedCityId == distrId && !string.IsNullOrWhiteSpace(negativeButtonText))
                    return;

                if (distrId == -1)
                    return;

                LpBackend.Instance.OnSelectedOnSelectCityMessage(distrId);
            });
        }

        public List<District> GetSortedDistricts()
        {
            List<District> list = new List<District>();
            list.AddRange(Districts.Where(district => !district.IsFeaturedDistrict()));
            list = list.OrderBy(district => district.Name).ToList();
            List<District> list2 = new List<District>();
            list2.AddRange(Districts.Where(district => district.IsFeaturedDistrict()));
            list2.Sort(District.PriorityComparator);
            List<District> list3 = new List<District>();
            list3.AddRange(list2);
            list3.AddRange(list);
            return list3;
        }

        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateSmartSelectDistrictMessage(this);
        }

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
