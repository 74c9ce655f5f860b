/*
 * Check the JSON contracts and small helpers of the model, using Newtonsoft.Json to read and write
 * the payloads. LeasePropertiesHelper picks each frequency from the policy of its own service and
 * falls back to the given default. LaunchParamModel is serialised under camel-case names, and its
 * resource sits under "resource". CallHomeResponseState counts only certain statuses as success.
 * SubscriptionData keeps single values and lists under keys, and a copy of it can be changed
 * without changing the original.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dazzle.Model.Tests
{
    public class DataContractTests
    {
        [Fact]
        public void LeaseFrequenciesComeFromTheirOwnServicePolicy()
        {
            // Both policies are present, so the default of 60 is not used: call-home takes 30 from
            // "LeasingService" and CL sync takes 45 from "leasingSyncService".
            var model = JsonConvert.DeserializeObject<LeasePropertiesResponseModel>(@"{
                ""properties"": { ""resourceLeasingEnabled"": true },
                ""policies"": [
                    { ""serviceName"": ""LeasingService"", ""policy"": { ""frequency"": { ""minimumInMinutes"": 30 } } },
                    { ""serviceName"": ""leasingSyncService"", ""policy"": { ""frequency"": { ""minimumInMinutes"": 45 } } } ] }");
            Assert.Equal(30, LeasePropertiesHelper.GetCallHomeFrequencyInMinutes(model, 60));
            Assert.Equal(45, LeasePropertiesHelper.GetCLSyncFrequencyInMinutes(model, 60));

            // A policy for another service only, or no model at all (null), gives back the default
            // of 60.
            var withoutPolicy = JsonConvert.DeserializeObject<LeasePropertiesResponseModel>(@"{ ""policies"": [ { ""serviceName"": ""other"" } ] }");
            Assert.Equal(60, LeasePropertiesHelper.GetCallHomeFrequencyInMinutes(withoutPolicy, 60));
            Assert.Equal(60, LeasePropertiesHelper.GetCLSyncFrequencyInMinutes(null, 60));
        }

        [Fact]
        public void LaunchParamModelUsesItsJsonNames()
        {
            // The properties serialise as preferLeaseLaunch, shareFileData and resource; the same
            // names are read back in the second half.
            var json = JObject.Parse(JsonConvert.SerializeObject(new LaunchParamModel { PreferLeaseLaunch = true, ShareFileData = "share", ResourceData = new ResourceModel { id = "r1" } }));
            Assert.True((bool)json["preferLeaseLaunch"]);
            Assert.Equal("share", (string)json["shareFileData"]);
            Assert.Equal("r1", (string)json["resource"]["id"]);

            var model = JsonConvert.DeserializeObject<LaunchParamModel>(@"{ ""preferLeaseLaunch"": true, ""resource"": { ""name"": ""Notepad"" } }");
            Assert.True(model.PreferLeaseLaunch);
            Assert.Equal("Notepad", model.ResourceData.name);
        }

        [Fact]
        public void CallHomeResponseIsSuccessfulWhenSuccessOrNoContent()
        {
            // "success" and "NoContent" count as successful, and "Unauthorized" does not.
            Assert.True(new CallHomeResponseState { ResponseStatus = "success" }.IsSuccessfulResponse());
            Assert.True(new CallHomeResponseState { ResponseStatus = "NoContent" }.IsSuccessfulResponse());
            Assert.False(new CallHomeResponseState { ResponseStatus = "Unauthorized" }.IsSuccessfulResponse());
        }

        [Fact]
        public void SubscriptionDataHoldsValuesAndLists()
        {
            // A value or a list can be set to null. Reading a null entry or a key that was never
            // set gives null.
            var data = new SubscriptionData();
            data.SetValue("value", "1");
            data.SetValue("nullValue", null);
            data.SetList("list", new[] { "x", "y" });
            data.SetList("nullList", null);

            Assert.Equal("1", data.GetValue("value"));
            // GetValue on a list key gives its first element: "x" of { "x", "y" }.
            Assert.Equal("x", data.GetValue("list"));
            Assert.Null(data.GetValue("nullValue"));
            Assert.Null(data.GetValue("missing"));
            Assert.Null(data.GetList("nullList"));
            Assert.Null(data.GetList("missing"));

            // The copy still reports the lists, and a single value read as a list comes back as a
            // one-item array: "1" gives { "1" }.
            var copy = new SubscriptionData(data);
            Assert.Equal(new[] { "x", "y" }, copy.GetList("list"));
            Assert.Equal(new[] { "1" }, copy.GetList("value"));

            // A value or list set again replaces the one before, in the copy alone.
            copy.SetValue("value", "2");
            copy.SetList("list", new[] { "z" });
            Assert.Equal("2", copy.GetValue("value"));
            Assert.Equal(new[] { "z" }, copy.GetList("list"));
            Assert.Equal("1", data.GetValue("value"));
            Assert.Equal(new[] { "x", "y" }, data.GetList("list"));
        }
    }
}
