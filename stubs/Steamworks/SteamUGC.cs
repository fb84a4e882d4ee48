// Stand-in for Steamworks.NET's SteamUGC (the Steam workshop), kept under <persistentDataPath>/workshop: published items in published/<id>/ (item.json, content/, preview), a query's answer the public items ranked by votes up, subscriptions one id a line in subscribed.txt, downloads in installed/<id>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUGC
    {
        class Item
        {
            public ulong Owner;
            public string Title, Description, Language, PatchNotes;
            public List<string> Tags = new List<string>();
            public bool Public;
            public long Updated;
            public Dictionary<ulong, bool> Votes = new Dictionary<ulong, bool>();
        }

        class Update
        {
            public ulong Id;
            public string Content, Preview, Title, Description, Language;
            public List<string> Tags;
            public bool Public;
        }

        static readonly Dictionary<ulong, Update> updates = new Dictionary<ulong, Update>();
        static readonly Dictionary<ulong, uint> queries = new Dictionary<ulong, uint>();
        static readonly Dictionary<ulong, List<SteamUGCDetails_t>> results = new Dictionary<ulong, List<SteamUGCDetails_t>>();
        static ulong lastHandle;

        static string Root { get { return Path.Combine(Application.persistentDataPath, "workshop"); } }
        static string Published(ulong id) { return Path.Combine(Root, "published", id.ToString()); }
        static string Installed(ulong id) { return Path.Combine(Root, "installed", id.ToString()); }

        static Item Load(ulong id)
        {
            string file = Path.Combine(Published(id), "item.json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<Item>(File.ReadAllText(file)) : null;
        }

        static void Save(ulong id, Item item)
        {
            Directory.CreateDirectory(Published(id));
            File.WriteAllText(Path.Combine(Published(id), "item.json"), JsonConvert.SerializeObject(item));
        }

        static void Copy(string from, string to)
        {
            if (Directory.Exists(to)) Directory.Delete(to, true);
            Directory.CreateDirectory(to);
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        static List<ulong> Subscribed()
        {
            string file = Path.Combine(Root, "subscribed.txt");
            if (!File.Exists(file)) return new List<ulong>();
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => ulong.Parse(l.Trim())).ToList();
        }

        static long InstalledVersion(ulong id)
        {
            string file = Installed(id) + ".updated";
            return File.Exists(file) ? long.Parse(File.ReadAllText(file)) : 0;
        }

        /// <summary>
        /// The app and the file type are ignored. The new id is one past the largest numeric folder
        /// under published, or 1 if there is none, where Steam assigns real ids. The
        /// legal-agreement flag is always false.
        /// </summary>
        public static SteamAPICall_t CreateItem(AppId_t app, EWorkshopFileType type)
        {
            string dir = Path.Combine(Root, "published");
            ulong id = 1;
            if (Directory.Exists(dir))
            {
                foreach (string d in Directory.GetDirectories(dir))
                {
                    ulong n;
                    if (ulong.TryParse(Path.GetFileName(d), out n) && n >= id) id = n + 1;
                }
            }
            Save(id, new Item { Owner = SteamAPI.UserId, Updated = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
            return SteamAPI.Call(new CreateItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = new PublishedFileId_t(id) });
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t app, PublishedFileId_t id)
        {
            updates[++lastHandle] = new Update { Id = id.m_PublishedFileId };
            return new UGCUpdateHandle_t(lastHandle);
        }

        public static void SetItemContent(UGCUpdateHandle_t handle, string folder) { updates[handle.m_UGCUpdateHandle].Content = folder; }
        public static void SetItemPreview(UGCUpdateHandle_t handle, string file) { updates[handle.m_UGCUpdateHandle].Preview = file; }
        public static void SetItemTitle(UGCUpdateHandle_t handle, string title) { updates[handle.m_UGCUpdateHandle].Title = title; }
        public static void SetItemDescription(UGCUpdateHandle_t handle, string description) { updates[handle.m_UGCUpdateHandle].Description = description; }
        public static void SetItemUpdateLanguage(UGCUpdateHandle_t handle, string language) { updates[handle.m_UGCUpdateHandle].Language = language; }
        public static void SetItemTags(UGCUpdateHandle_t handle, IList<string> tags) { updates[handle.m_UGCUpdateHandle].Tags = tags.ToList(); }

        public static void SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility visibility)
        {
            updates[handle.m_UGCUpdateHandle].Public = visibility == ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic;
        }

        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string patchNotes)
        {
            Update u = updates[handle.m_UGCUpdateHandle];
            updates.Remove(handle.m_UGCUpdateHandle);
            Item item = Load(u.Id);
            EResult result = EResult.k_EResultOK;
            if (item == null || (u.Content != null && !Directory.Exists(u.Content)) || (u.Preview != null && !File.Exists(u.Preview))) result = EResult.k_EResultFileNotFound;
            else if (item.Owner != SteamAPI.UserId) result = EResult.k_EResultInsufficientPrivilege;
            if (result == EResult.k_EResultOK)
            {
                if (u.Content != null) Copy(u.Content, Path.Combine(Published(u.Id), "content"));
                if (u.Preview != null) File.Copy(u.Preview, Path.Combine(Published(u.Id), "preview" + Path.GetExtension(u.Preview)), true);
                item.Title = u.Title ?? item.Title;
                item.Description = u.Description ?? item.Description;
                item.Language = u.Language ?? item.Language;
                item.Tags = u.Tags ?? item.Tags;
                item.Public = u.Public;
                item.PatchNotes = patchNotes;
                item.Updated = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                Save(u.Id, item);
            }
            return SteamAPI.Call(new SubmitItemUpdateResult_t { m_eResult = result });
        }

        /// <summary>
        /// The query kind, matching type and both app ids are ignored. Every query finds the public
        /// items that have content, ranked by votes up, 50 to a page.
        /// </summary>
        public static UGCQueryHandle_t CreateQueryAllUGCRequest(EUGCQuery query, EUGCMatchingUGCType type, AppId_t creatorApp, AppId_t consumerApp, uint page)
        {
            queries[++lastHandle] = page;
            return new UGCQueryHandle_t(lastHandle);
        }

        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle)
        {
            uint page = queries[handle.m_UGCQueryHandle];
            queries.Remove(handle.m_UGCQueryHandle);
            string dir = Path.Combine(Root, "published");
            var ready = new List<SteamUGCDetails_t>();
            foreach (string d in Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0])
            {
                ulong id;
                if (!ulong.TryParse(Path.GetFileName(d), out id)) continue;
                Item item = Load(id);
                if (item == null || !item.Public || !Directory.Exists(Path.Combine(d, "content"))) continue;
                ready.Add(new SteamUGCDetails_t { m_nPublishedFileId = new PublishedFileId_t(id), m_rgchTitle = item.Title, m_unVotesUp = (uint)item.Votes.Values.Count(v => v) });
            }
            results[handle.m_UGCQueryHandle] = ready.OrderByDescending(r => r.m_unVotesUp).Skip((int)(page - 1) * 50).Take(50).ToList();
            return SteamAPI.Call(new SteamUGCQueryCompleted_t { m_handle = handle, m_unNumResultsReturned = (uint)results[handle.m_UGCQueryHandle].Count });
        }

        public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t details)
        {
            List<SteamUGCDetails_t> list;
            bool found = results.TryGetValue(handle.m_UGCQueryHandle, out list) && index < list.Count;
            details = found ? list[(int)index] : new SteamUGCDetails_t();
            return found;
        }

        public static uint GetSubscribedItems(PublishedFileId_t[] items, uint max)
        {
            List<ulong> ids = Subscribed();
            uint n = (uint)Math.Min(ids.Count, max);
            for (int i = 0; i < n; i++) items[i] = new PublishedFileId_t(ids[i]);
            return n;
        }

        /// <summary>
        /// folderSize is ignored and the whole path is returned, whereas Steamworks.NET fills the
        /// folder only up to that size.
        /// </summary>
        public static bool GetItemInstallInfo(PublishedFileId_t id, out ulong sizeOnDisk, out string folder, uint folderSize, out uint timeStamp)
        {
            string dir = Installed(id.m_PublishedFileId);
            bool installed = Directory.Exists(dir);
            sizeOnDisk = installed ? (ulong)new DirectoryInfo(dir).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
            folder = installed ? dir : string.Empty;
            timeStamp = (uint)(InstalledVersion(id.m_PublishedFileId) / 1000);
            return installed;
        }

        /// <summary>
        /// highPriority is ignored and the copy happens at once, with nothing returned, whereas
        /// Steamworks.NET's DownloadItem returns a bool. The result still arrives only on
        /// RunCallbacks.
        /// </summary>
        public static void DownloadItem(PublishedFileId_t id, bool highPriority)
        {
            Item item = Load(id.m_PublishedFileId);
            string content = Path.Combine(Published(id.m_PublishedFileId), "content");
            EResult result = item != null && Directory.Exists(content) ? EResult.k_EResultOK : EResult.k_EResultFileNotFound;
            if (result == EResult.k_EResultOK)
            {
                Copy(content, Installed(id.m_PublishedFileId));
                File.WriteAllText(Installed(id.m_PublishedFileId) + ".updated", item.Updated.ToString());
            }
            SteamAPI.Post(new DownloadItemResult_t { m_nPublishedFileId = id, m_eResult = result });
        }

        public static uint GetItemState(PublishedFileId_t id)
        {
            EItemState state = 0;
            if (Subscribed().Contains(id.m_PublishedFileId)) state |= EItemState.k_EItemStateSubscribed;
            if (Directory.Exists(Installed(id.m_PublishedFileId)))
            {
                state |= EItemState.k_EItemStateInstalled;
                Item item = Load(id.m_PublishedFileId);
                if (item != null && item.Updated > InstalledVersion(id.m_PublishedFileId)) state |= EItemState.k_EItemStateNeedsUpdate;
            }
            return (uint)state;
        }

        /// <summary>
        /// Nothing is returned or posted, whereas Steamworks.NET's SetUserItemVote returns a call
        /// handle for a SetUserItemVoteResult_t.
        /// </summary>
        public static void SetUserItemVote(PublishedFileId_t id, bool voteUp)
        {
            Item item = Load(id.m_PublishedFileId);
            if (item == null) return;
            item.Votes[SteamAPI.UserId] = voteUp;
            Save(id.m_PublishedFileId, item);
        }

        public static SteamAPICall_t GetUserItemVote(PublishedFileId_t id)
        {
            Item item = Load(id.m_PublishedFileId);
            bool vote = false;
            bool voted = item != null && item.Votes.TryGetValue(SteamAPI.UserId, out vote);
            return SteamAPI.Call(new GetUserItemVoteResult_t { m_bVotedUp = voted && vote, m_bVotedDown = voted && !vote });
        }
    }
}
