/*
 * Fetches menu changes from the digital-ordering server and merges them into the DOEngine held by
 * LpBackend. GenerateRequest sends the menu version and the current order's process plus its
 * region or outlet. Execute posts this to the "menu" endpoint and passes each category, item,
 * modifier group and modifier through ParseDOEntity. That method drops deleted entries and hands
 * the rest to a type-specific Update method, which creates or refreshes the entry in place.
 * Afterwards Execute rebuilds gift positions from the shown presents, raises the gifts category's
 * priority, saves the engine through DOCache and queues category images for loading.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using RestSharp;
using Newtonsoft.Json.Linq;
using BackendLibrary;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
    public class UpdateMenuTask
    {
        /// <summary>
        /// The request carries the current menu version. Delivery orders send regionId and all
        /// other orders send outletId.
        /// </summary>
        public string GenerateRequest()
        {
            var request = new JsonObject();
            request.Add("clientId", Engine.Instance.Model.ClientId);
            request.Add("version", LpBackend.Instance.DOEngine.MenuVersion);
            request.Add("processId", LpBackend.Instance.DOEngine.CurrentOrder.ProcessId);
            
            if (LpBackend.Instance.DOEngine.CurrentOrder.IsDelivery())
            {
                request.Add("regionId", LpBackend.Instance.DOEngine.CurrentOrder.SelectedRegionId);
            } 
            else 
            {
                request.Add("outletId", LpBackend.Instance.DOEngine.CurrentOrder.OutletId);
            }

            return request.ToString();
        }

        /// <summary>
        /// Returns false when the send fails, when the merged menu has no categories or no
        /// positions, or on any exception. It returns true only after the merged menu has been
        /// saved.
        /// </summary>
        public async Task<bool> Execute()
        {
            try {
                LpLogger.LOG_I ("DO UpdateMenuTask started");
                // generate request
                var requestStr = GenerateRequest ();

                // send request
                var responseStr = await DOServerRequester.SendPostRequest (requestStr, "menu");
                if (responseStr == null) {
                    LpLogger.LOG_W ("Cannot update DO menu");
                    return false;
                }

                var engineCtx = LpBackend.Instance.DOEngine;
                var rootObject = JObject.Parse (responseStr);

                // read info
                engineCtx.MenuTitle = (string)rootObject ["title"];
                // giftsCategoryId is optional. A missing or non-numeric value is swallowed and the
                // previous PresentsCategoryId stays.
                try {
                    engineCtx.PresentsCategoryId = int.Parse ((string)rootObject ["giftsCategoryId"]);
                } catch {
                }

                // read categories
                foreach (JToken categoryObj in (JArray)rootObject ["categories"]) {
                    ParseDOEntity<DOCategory> (categoryObj, engineCtx.Categories);
                }

                // read menu positions
                foreach (JToken menuPosObj in (JArray)rootObject ["items"]) {
                    ParseDOEntity<DOPosition> (menuPosObj, engineCtx.MenuPositions);
                }

                // read group modifiers
                foreach (JToken modGroupObj in (JArray)rootObject ["modifiersGroups"]) {
                    ParseDOEntity<DOGroupModifier> (modGroupObj, engineCtx.GroupModifiers);
                }

                // read modifiers
                foreach (JToken modObj in (JArray)rootObject ["modifiers"]) {
                    ParseDOEntity<DOModifier> (modObj, engineCtx.Modifiers);
                }

                // The emptiness check runs on the merged lists, so an update that only deletes
                // entries can still fail here if it empties them.
                if (engineCtx.Categories.Count == 0 || engineCtx.MenuPositions.Count == 0) {
                    LpLogger.LOG_W ("Cannot update DO menu because of empty categories or menu positions");
                    return false;
                }

                // Gift positions never come from the server. They are discarded and recreated from
                // every shown Present that IsDOLinkedPresent accepts, so the list follows the
                // current cards.
                engineCtx.MenuPositions.RemoveAll (obj => obj is DOGiftPosition);
                foreach (Card shownCard in Engine.Instance.Model.ShownCards) {
                    if (shownCard is Present && (shownCard as Present).IsDOLinkedPresent ()) {
                        engineCtx.MenuPositions.Add (new DOGiftPosition (shownCard as Present));
                    }
                }

                // The gifts category gets priority long.MaxValue, the extreme value for the
                // comparator used in the sort below.
                if (engineCtx.Categories.Any (s => s.Id == engineCtx.PresentsCategoryId)) {
                    engineCtx.Categories.FirstOrDefault (s => s.Id == engineCtx.PresentsCategoryId).Priority = long.MaxValue;
                }

                // The engine is saved before the categories are sorted, so the cached category
                // order is the merge order.
                DOCache.SaveMenu ();

                engineCtx.Categories.Sort(DOEngine.PriorityComparatorCategories);
                // Only categories whose images are not yet loaded are queued, in sorted order, for
                // high-priority loading.
                var sortedCategoresToLoadImages = engineCtx.Categories.Where(arg => !arg.Image.IsLoaded()).Select(category => category.Image).ToList();
                Engine.ScheduleHighPriorityLoadLpImages (sortedCategoresToLoadImages);

                return true;
            } catch (Exception ex) {
                LpLogger.LOG_W ("Cannot update DO menu because of an exception", ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the id, version and state that every entity has, and raises SavedVersion to the
        /// highest version seen. A deleted state removes the matching entry and its cached image.
        /// Otherwise the type argument picks the Update method, and a T outside these four does
        /// nothing.
        /// </summary>
        private void ParseDOEntity<T>(JToken entityRoot, System.Collections.Generic.List<T> entities)
            where T : BaseDOEntity
        {
            var id = int.Parse((string)entityRoot["id"]);
            var version = long.Parse((string)entityRoot["version"]);
            var state = ParseState((string)entityRoot["state"]);

            // SavedVersion only grows. With a saved value of 120, an entity at 95 leaves it at
            // 120, while an entity at 130 moves it to 130. Deleted entities count too.
            LpBackend.Instance.DOEngine.SavedVersion = Math.Max (LpBackend.Instance.DOEngine.SavedVersion, version);

            // A deleted id that is not in the list is ignored.
            if (state == DOEntityState.Deleted) 
            {
                var entityObj = entities.FirstOrDefault (obj => obj.Id == id);
                if (entityObj != null) {
                    entities.Remove (entityObj);
                    // Category images are chosen by the type argument. Position images are deleted
                    // only when the removed entry is a DOMenuPosition.
                    if (typeof(T) == typeof(DOCategory)) {
                        ImagesCache.DeleteImage((entityObj as DOCategory).Image);
                    }
                    else if (entityObj is DOMenuPosition) {
                        ImagesCache.DeleteImage((entityObj as DOMenuPosition).Image);
                    }
                }
                return;
            }

            if (typeof(T) == typeof(DOCategory)) {
                UpdateDOCategory(id, version, state, entityRoot);
            } else if (typeof(T) == typeof(DOPosition)) {
                UpdateDOMenuPosition(id, version, state, entityRoot);
            } else if (typeof(T) == typeof(DOGroupModifier)) {
                UpdateDOGroupModifier(id, version, state, entityRoot);
            } else if (typeof(T) == typeof(DOModifier)) {
                UpdateDOModifier(id, version, state, entityRoot);
            }
        }

        /// <summary>
        /// Creates the position if its id is new, then overwrites its fields from JSON. The entry
        /// is added before parsing, so a parse failure removes it again in the catch. The same
        /// catch also removes an existing position that fails to parse.
        /// </summary>
        private void UpdateDOMenuPosition(int id, long version, DOEntityState state, JToken entityRoot)
        {
            var list = LpBackend.Instance.DOEngine.MenuPositions;
            var entityObj = list.FirstOrDefault (arg => arg.Id == id);
            if (entityObj == null)
            {
                entityObj = new DOMenuPosition {
                    Id = id,
                    State = state
                };
                list.Add (entityObj);
            }

            try {
                entityObj.Title = (string)entityRoot ["title"];
                entityObj.Priority = long.Parse ((string)entityRoot ["priority"]);
                entityObj.Description = (string)entityRoot ["description"];
                if (!String.IsNullOrWhiteSpace (entityObj.Description)) {
                    entityObj.Description = entityObj.Description.Replace ("\n", "<br/>");
                }
                entityObj.CategoryId = int.Parse ((string)entityRoot ["categoryId"]);
                entityObj.Price = decimal.Parse ((string)entityRoot ["price"], CultureInfo.InvariantCulture);
                if (entityRoot ["tax"] != null) {
                    entityObj.Tax = decimal.Parse ((string)entityRoot ["tax"], CultureInfo.InvariantCulture);   
                }
                if (entityRoot ["giftOnly"] != null) {
                    entityObj.IsGiftOnly = entityRoot ["giftOnly"] != null ? Convert.ToBoolean((string)entityRoot ["giftOnly"]) : false;
                }
                // Group settings are rebuilt from scratch on every update, so groups missing from
                // the JSON are dropped from the position.
                entityObj.GroupModifiersSettings = new System.Collections.Generic.List<DOGroupModifierSetting> ();
                if (entityRoot ["modifiersGroups"] != null) {
                    foreach (JToken modJson in (JArray)entityRoot["modifiersGroups"]) {
                        DOGroupModifierSetting setting = new DOGroupModifierSetting ();
                        setting.Id = int.Parse ((string)modJson ["id"]);
                        setting.Priority = long.Parse ((string)modJson ["priority"]);
                        setting.FreeType = DOGroupModifierSetting.FreeTypes.None;
                        // A positive freePrice takes precedence over freeQuantity. When neither is
                        // positive, the setting stays FreeTypes.None.
                        if (modJson ["freePrice"] != null && decimal.Parse ((string)modJson ["freePrice"], CultureInfo.InvariantCulture) > 0) {
                            setting.FreeType = DOGroupModifierSetting.FreeTypes.Price;
                            setting.FreePrice = decimal.Parse ((string)modJson ["freePrice"], CultureInfo.InvariantCulture);
                        } else if (modJson ["freeQuantity"] != null && int.Parse ((string)modJson ["freeQuantity"]) > 0) {
                            setting.FreeType = DOGroupModifierSetting.FreeTypes.Quantity;
                            setting.FreeQuantity = int.Parse ((string)modJson ["freeQuantity"]);
                        }
                        // collapsible has three states: Yes or No from the JSON value, or Default
                        // when the key is absent.
                        if (modJson ["collapsible"] != null) {
                            setting.CollapsibleType = Convert.ToBoolean ((string)modJson ["collapsible"]) ? DOGroupModifierSetting.Collapsible.Yes : DOGroupModifierSetting.Collapsible.No;
                        } else {
                            setting.CollapsibleType = DOGroupModifierSetting.Collapsible.Default;
                        }
                        entityObj.GroupModifiersSettings.Add (setting);
                    }
                }
                // A new image object is created only when there is none or the URL has changed.
                // Otherwise the existing image object is kept.
                if (entityObj.Image == null || entityObj.Image != null && entityObj.Image.ImageUrl != (string)entityRoot["imageUrl"]) {
                    entityObj.Image = BackendLibrary.UtilsFolder.LPImage.CreateDOMenuPositionImage(id, version, (string)entityRoot["imageUrl"]);
                }
            } catch (Exception e) {
                LpLogger.LOG_W ("UpdateDOMenuPosition error for " + id, e);
                list.Remove (entityObj);
            }
        }

        /// <summary>
        /// Follows the same create-then-fill pattern as positions. min defaults to 0 and max to
        /// int.MaxValue when absent. defaultModifierIds keeps its previous value when the key is
        /// missing.
        /// </summary>
        private void UpdateDOGroupModifier(int id, long version, DOEntityState state, JToken entityRoot)
        {
            var list = LpBackend.Instance.DOEngine.GroupModifiers;
            var entityObj = list.FirstOrDefault (arg => arg.Id == id);
            if (entityObj == null)
            {
                entityObj = new DOGroupModifier {
                    Id = id,
                    State = state
                };
                list.Add (entityObj);
            }

            try {
                entityObj.Title = (string)entityRoot ["title"];
                entityObj.MinModifiersCount = entityRoot ["min"] != null ? int.Parse ((string)entityRoot ["min"]) : 0;
                entityObj.MaxModifiersCount = entityRoot ["max"] != null ? int.Parse ((string)entityRoot ["max"]) : int.MaxValue;
                entityObj.ModifierIds = entityRoot ["modifiersIds"].Values<int> ().ToList();
                if (entityRoot ["defaultModifierIds"] != null) 
                {
                    entityObj.DefaultModifierIds = entityRoot ["defaultModifierIds"].Values<int> ().ToList ();
                }
            } catch (Exception e) {
                LpLogger.LOG_W ("UpdateDOGroupModifier error for " + id, e);
                list.Remove (entityObj);
            }
        }

        /// <summary>
        /// Modifiers carry only a title and a price. A missing or malformed price makes
        /// decimal.Parse throw, which removes the modifier.
        /// </summary>
        private void UpdateDOModifier(int id, long version, DOEntityState state, JToken entityRoot)
        {
            var list = LpBackend.Instance.DOEngine.Modifiers;
            var entityObj = list.FirstOrDefault (arg => arg.Id == id);
            if (entityObj == null)
            {
                entityObj = new DOModifier {
                    Id = id,
                    State = state
                };
                list.Add (entityObj);
            }

            try {
                entityObj.Title = (string)entityRoot ["title"];
                entityObj.Price = decimal.Parse ((string)entityRoot ["price"], CultureInfo.InvariantCulture);
            } catch (Exception e) {
                LpLogger.LOG_W ("UpdateDOModifier error for " + id, e);
                list.Remove (entityObj);
            }
        }

        /// <summary>
        /// Unlike the other Update methods, categories also store the version, which is passed to
        /// CreateDOCategoryImage when the image URL changes.
        /// </summary>
        private void UpdateDOCategory(int id, long version, DOEntityState state, JToken entityRoot)
        {
            var list = LpBackend.Instance.DOEngine.Categories;
            var entityObj = list.FirstOrDefault (arg => arg.Id == id);
            if (entityObj == null)
            {
                entityObj = new DOCategory {
                    Id = id,
                    State = state
                };
                list.Add (entityObj);
            }

            try {
                entityObj.Version = version;
                entityObj.Priority = int.Parse ((string)entityRoot ["priority"]);
                entityObj.Title = (string)entityRoot ["title"];
                entityObj.Description = (string)entityRoot ["description"];
                // ParentCategoryId becomes -1 when the key is absent.
                entityObj.ParentCategoryId = entityRoot["parentCategoryId"]?.ToObject<int> () ?? -1;
                if (entityObj.Image == null || entityObj.Image != null && entityObj.Image.ImageUrl != (string)entityRoot["imageUrl"]) {
                    entityObj.Image = BackendLibrary.UtilsFolder.LPImage.CreateDOCategoryImage(id, version, (string)entityRoot["imageUrl"]);
                }
            } catch (Exception e) {
                LpLogger.LOG_W ("UpdateDOCategory error for " + id, e);
                list.Remove (entityObj);
            }
        }

        /// <summary>
        /// Only the exact string ACTIVE counts as active. Any other value, including a missing
        /// state, counts as deleted and removes the entity.
        /// </summary>
        private DOEntityState ParseState(string state)
        {
            if (state == "ACTIVE") {
                return DOEntityState.Active;
            }
            return DOEntityState.Deleted;
        }
    }
}
