/*
 * Unit tests for client entity helpers: the KeyValue lookup extensions, the JSON converter behind
 * TB_Account.Id, and the mappers that turn menu and flag entities into view models and back. No
 * shared state is involved.
 */
using CYVATEC.SesameSpell.Entity;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.MapModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xunit;

namespace Drarinia.Tests.Client
{
    public class EntityModelTests
    {
        [Fact]
        public void KeyValueFun_FindsTheFirstMatchEitherWay()
        {
            // "en" appears twice, so GetValue must return the first match, "English". GetKey("英语")
            // finds the third entry. Lookups with no match return null.
            var list = new List<KeyValue>
            {
                new KeyValue { Key = "zs", Value = "中文" },
                new KeyValue { Key = "en", Value = "English" },
                new KeyValue { Key = "en", Value = "英语" },
            };
            Assert.Equal("English", list.GetValue("en"));
            Assert.Equal("en", list.GetKey("英语"));
            Assert.Null(list.GetValue("ko"));
            Assert.Null(list.GetKey("한국어"));
        }

        /// <summary>
        /// An Id is read into an array whatever its form: "5c9e" becomes ["5c9e"], {"$oid":…}
        /// becomes [{"$oid":…}], and [1,2] stays [1,2]. Serializing writes each back in its
        /// original form.
        /// </summary>
        [Theory]
        [InlineData("{\"Id\":\"5c9e\"}", "[\"5c9e\"]", "{\"Id\":\"5c9e\"")]
        [InlineData("{\"Id\":{\"$oid\":\"5c9e\"}}", "[{\"$oid\":\"5c9e\"}]", "{\"Id\":{\"$oid\":\"5c9e\"}")]
        [InlineData("{\"Id\":[1,2]}", "[1,2]", "{\"Id\":[1,2]")]
        public void ObjectIdConverter_ReadsEveryIdFormAndWritesItBack(string json, string ids, string written)
        {
            var account = JsonConvert.DeserializeObject<TB_Account>(json);
            Assert.Equal(ids, account.Id.ToString(Formatting.None));
            // The expected text lacks its closing brace because more account properties follow Id.
            Assert.StartsWith(written, JsonConvert.SerializeObject(account));
        }

        [Fact]
        public void ObjectIdConverter_KeepsAMissingIdNull()
        {
            // A JSON null stays null instead of becoming an empty array.
            Assert.Null(JsonConvert.DeserializeObject<TB_Account>("{\"Id\":null}").Id);
        }

        [Fact]
        public void MenuInfoMapper_CarriesTheWholeMenuTree()
        {
            object clicked = null;
            var menu = new MenuInfo
            {
                Header = "语言",
                Tag = "lang",
                Items = new List<MenuInfo> { new MenuInfo { Header = "English", Tag = "en", IsChecked = true, Action = o => clicked = o } }
            };

            var model = MenuInfoMapper.MapEntityToVModel(menu);

            Assert.Equal("lang", model.Tag);
            var child = Assert.Single(model.Items);
            Assert.Equal("English", child.Header);
            Assert.True(child.IsChecked);
            // Calling the mapped child's Action reaches the original delegate, so the delegate is
            // carried over.
            child.Action("en");
            Assert.Equal("en", clicked);
            // A child without Items maps to null, not to an empty list.
            Assert.Null(child.Items);
        }

        [Fact]
        public void FlagInfoMapper_RoundTripsTheChosenPair()
        {
            var flag = new FlagInfo { LangCode = "ko", Name = "韩语", IsSourceLang = true, Index = 2, ImageUrlSmall = "ko_small.png" };

            var back = FlagInfoMapper.MapVmodelToEntity(FlagInfoMapper.MapEntityToVModel(flag));

            // Comparing serialized JSON checks every serialized property in a single assertion.
            Assert.Equal(JsonConvert.SerializeObject(flag), JsonConvert.SerializeObject(back));
        }
    }
}
