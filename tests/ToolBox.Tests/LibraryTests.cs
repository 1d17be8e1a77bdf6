using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace ToolBox.Tests
{
    /// <summary>The resource library through LibResouce against the materials seeded in data.json.</summary>
    [Collection("server")]
    public sealed class LibraryTests : IDisposable
    {
        private static readonly Guid Sofas = new Guid("c0000000-0000-4000-8000-000000000011"), Furniture = new Guid("c0000000-0000-4000-8000-000000000001");

        private readonly ServerFixture fixture;

        private readonly string dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LibraryTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            Directory.CreateDirectory(dataDir);
        }

        public void Dispose() => Directory.Delete(dataDir, true);

        private Guid User(string name) => fixture.Server.State.users.First(u => u.UserName == name).ID;

        private static Guid Material(int n) => new Guid("a0000000-0000-4000-8000-00000000000" + n);

        [Fact]
        public void Favourites_are_collected_once_listed_last_first_marked_when_unzipped_in_the_data_folder_and_removed()
        {
            Guid artist = User("artist");
            Assert.Equal(0, LibResouce.GetShouchang(artist, 1, 8, dataDir).TotalCount);
            Assert.True(LibResouce.SetShouchange(artist, Material(2), 1));
            Assert.True(LibResouce.SetShouchange(artist, Material(4), 1));
            Assert.True(LibResouce.SetShouchange(artist, Material(4), 1));

            PageResult<List<LibResouceAwaysResult>> page = LibResouce.GetShouchang(artist, 1, 8, dataDir);
            Assert.Equal(new[] { Material(4), Material(2) }, page.Data.Select(m => m.MaterialId));
            Assert.All(page.Data, m => Assert.True(m.IsCollected && !m.ExistFile));

            string zip = Path.Combine(dataDir, "material.zip");
            FileRepository.FileDownload(page.Data[1].FileUrl, zip);
            new FastZip().ExtractZip(zip, Path.Combine(dataDir, Material(2).ToString()), null);
            Assert.Equal("Fabric sofa, 2 seats", File.ReadAllText(Path.Combine(dataDir, Material(2).ToString(), "sofa_fabric.max")));
            Assert.Equal(new[] { false, true }, LibResouce.GetShouchang(artist, 1, 8, dataDir).Data.Select(m => m.ExistFile));

            Assert.True(LibResouce.SetShouchange(artist, Material(4), 2));
            Assert.True(LibResouce.SetShouchange(artist, Material(2), 2));
            Assert.Equal(0, LibResouce.GetShouchang(artist, 1, 8, dataDir).TotalCount);
            Assert.False(LibResouce.SetShouchange(artist, Guid.NewGuid(), 1));
        }

        [Fact]
        public void A_category_or_sub_category_lists_its_materials_in_pages_marked_with_the_users_favourites()
        {
            PageResult<List<LibResouceAwaysResult>> first = LibResouce.GetInnerResources(User("demo"), Sofas, 1, 2, dataDir);
            PageResult<List<LibResouceAwaysResult>> second = LibResouce.GetInnerResources(User("demo"), Sofas, 2, 2, dataDir);
            Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { first.TotalCount, first.TotalPage, first.Data.Count, second.Data.Count });
            Assert.Equal(new[] { Material(1), Material(2), Material(3) }, first.Data.Concat(second.Data).Select(m => m.MaterialId));

            Assert.Equal(4, LibResouce.GetInnerResources(User("demo"), Furniture, 1, 8, dataDir).TotalCount);
            Assert.True(LibResouce.GetInnerResources(User("demo"), new Guid("c0000000-0000-4000-8000-000000000021"), 1, 8, dataDir).Data.Single().IsCollected);
            Assert.Equal(new[] { Material(1), Material(4) }, LibResouce.GetRecommend(1, 16, dataDir, User("demo")).Data.Select(m => m.MaterialId));
        }

        [Fact]
        public void The_categories_list_their_sub_categories_and_materials_counting_those_in_the_data_folder()
        {
            Directory.CreateDirectory(Path.Combine(dataDir, Material(2).ToString()));
            List<LibCategoryResult> categories = LibResouce.GetCategories(User("demo"), dataDir);
            Assert.Equal(new[] { "Furniture", "Lighting" }, categories.Select(c => c.CategoryName));
            LibCategoryResult sofas = categories[0].SubCategories.Single(s => s.CategoryId == Sofas);
            Assert.Equal(new[] { "Sofas", "1/3", "1/4" }, new[] { sofas.CategoryName, sofas.MaterialCountShow, categories[0].MaterialCountShow });
            Assert.Equal(new[] { false, true, false }, sofas.Datas.Select(m => m.ExistFile));
            Assert.True(categories[1].SubCategories.Single().Datas.Single().IsCollected);
        }

        [Fact]
        public void Material_feedback_is_stored_and_refused_for_an_unknown_material()
        {
            Assert.False(string.IsNullOrEmpty(LibResouce.SetMaterialFeedback(User("demo"), Material(3), "The texture is missing.")));
            Assert.Contains(fixture.Server.State.materialFeedback, f => f.materialId == Material(3) && f.text == "The texture is missing.");
            Assert.Equal(string.Empty, LibResouce.SetMaterialFeedback(User("demo"), Guid.NewGuid(), "?"));
        }

        [Fact]
        public void Without_the_server_a_list_has_total_count_minus_one_and_nothing_is_done()
        {
            string address = ApiClient.BaseAddress;
            ApiClient.BaseAddress = "http://127.0.0.1:1/api";
            try
            {
                Assert.Equal(-1, LibResouce.GetShouchang(User("demo"), 1, 8, dataDir).TotalCount);
                Assert.False(LibResouce.SetShouchange(User("demo"), Material(1), 1));
                Assert.Equal(string.Empty, LibResouce.SetMaterialFeedback(User("demo"), Material(1), "text"));
                Assert.Empty(LibResouce.GetCategories(User("demo"), dataDir));
            }
            finally
            {
                ApiClient.BaseAddress = address;
            }
        }
    }
}
