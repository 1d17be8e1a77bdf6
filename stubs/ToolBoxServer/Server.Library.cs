// Stand-in for the ToolBox server (see Program.cs): resource library lists, favourites, feedback and material downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/api/library/favourites")]
        private object GetFavourites(JObject args)
        {
            Guid userId = (Guid)args["userId"];
            return MaterialPage(State.favourites.Where(f => f.Key == userId).Reverse().Select(f => State.materials.First(m => m.ID == f.Value)), args);
        }

        [Route("/api/library/materials")]
        private object GetMaterials(JObject args)
        {
            Guid categoryId = (Guid)args["categoryId"];
            return MaterialPage(State.materials.Where(m => m.CategoryId == categoryId || m.SubCategoryId == categoryId), args);
        }

        /// <summary>The categories, each with its sub-categories, its materials (as the lists give them) and their number.</summary>
        [Route("/api/library/categories")]
        private object GetCategories(JObject args)
        {
            return State.categories.Select(c => Category(c, (Guid)args["userId"]));
        }

        private object Category(CategoryRecord category, Guid userId)
        {
            List<MaterialRecord> found = State.materials.Where(m => m.CategoryId == category.CategoryId || m.SubCategoryId == category.CategoryId).ToList();
            return new
            {
                category.CategoryId, category.CategoryName, MaterialCount = found.Count, Datas = found.Select(m => Material(m, userId)),
                SubCategories = category.SubCategories.Select(s => Category(s, userId))
            };
        }

        [Route("/api/library/recommend")]
        private object GetRecommended(JObject args)
        {
            return MaterialPage(State.materials.Where(m => m.Recommended), args);
        }

        /// <summary>action 1 collects (once), 2 removes.</summary>
        [Route("/api/library/favourite")]
        private object SetFavourite(JObject args)
        {
            KeyValuePair<Guid, Guid> favourite = new KeyValuePair<Guid, Guid>((Guid)args["userId"], (Guid)args["materialId"]);
            if (State.materials.All(m => m.ID != favourite.Value))
            {
                return new { status = false, info = "No such material." };
            }
            State.favourites.Remove(favourite);
            if ((int)args["action"] == 1)
            {
                State.favourites.Add(favourite);
            }
            return new { status = true, info = string.Empty };
        }

        [Route("/api/library/feedback")]
        private object SetMaterialFeedback(JObject args)
        {
            MaterialFeedback feedback = args.ToObject<MaterialFeedback>();
            if (State.materials.All(m => m.ID != feedback.materialId) || string.IsNullOrWhiteSpace(feedback.text))
            {
                return new { status = false, info = "No such material, or no text." };
            }
            State.materialFeedback.Add(feedback);
            return new { status = true, info = "Thank you for your feedback." };
        }

        [Route("/api/library/material/file")]
        private object GetMaterialFile(JObject args)
        {
            MaterialRecord material = State.materials.First(m => m.ID == (Guid)args["id"]);
            return Zip(material.Name, material.Content);
        }

        /// <summary>The page of the materials (pageIndex from 1, pageSize), marked with the user's favourites.</summary>
        private object MaterialPage(IEnumerable<MaterialRecord> found, JObject args)
        {
            List<MaterialRecord> all = found.ToList();
            int pageSize = (int)args["pageSize"];
            Guid userId = (Guid)args["userId"];
            return new
            {
                TotalCount = all.Count,
                TotalPage = (all.Count + pageSize - 1) / pageSize,
                Data = all.Skip(((int)args["pageIndex"] - 1) * pageSize).Take(pageSize).Select(m => Material(m, userId))
            };
        }

        /// <summary>A material as the lists give it, marked with the user's favourites.</summary>
        private object Material(MaterialRecord m, Guid userId)
        {
            return new
            {
                m.ID, MaterialId = m.ID, m.CategoryId, m.SubCategoryId,
                LargeCoverPathUrl = BaseAddress + "/images/materials/" + m.ID + ".jpg",
                FileUrl = BaseAddress + "/api/library/material/file?id=" + m.ID,
                IsCollected = State.favourites.Contains(new KeyValuePair<Guid, Guid>(userId, m.ID))
            };
        }

        /// <summary>A zip holding one file.</summary>
        private static byte[] Zip(string name, string content)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8))
                {
                    writer.Write(content);
                }
                return stream.ToArray();
            }
        }
    }
}
