/*
 * Checks the Batch SDK's plain data types, its null-tolerant JSON getters, its logger and the
 * Bridge that forwards calls to a native Android class. Each test builds objects directly or
 * parses JSON, then asserts on their query methods or on what the Host fixture recorded. The Host
 * fixture supplies the editor flag, the registered Java class and the captured error and log
 * lists.
 */
using System;
using System.Collections.Generic;
using Batch;
using Batch.Internal;
using LitJson;
using UnityEngine;
using Xunit;

// Job 66: the Batch data classes, the JSON readers, the logger and the native bridge.
public class BatchTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so each test runs after a fresh
	/// Fixture.Restart. The exact Host.Errors and Host.Logs lists asserted below depend on that.
	/// </summary>
	public BatchTests()
	{
		Fixture.Restart();
	}

	[Fact]
	public void ItemsRefuseANullReferenceAndKnowTheirBundle()
	{
		// A null reference is refused at construction, while a null bundle is allowed, as in the
		// Feature below.
		Assert.Throws<ArgumentNullException>(() => new Resource(null, "bundle", 1));
		var inBundle = new Resource("coins", "pack", 300);
		var alone = new Feature("noads", null, null, 0);

		Assert.True(inBundle.IsInBundle());
		Assert.Equal(300, inBundle.Quantity);
		Assert.False(alone.IsInBundle());
		// A null value counts as no value, but an empty string with a TTL of 5 does count, as the
		// next line asserts.
		Assert.False(alone.HasValue());
		Assert.True(new Feature("f", null, "", 5).HasValue());
	}

	/// <summary>
	/// Zero and negative TTLs both mean lifetime; only a positive TTL such as 3600 does not.
	/// </summary>
	[Theory]
	[InlineData(0L, true)]
	[InlineData(-1L, true)]
	[InlineData(3600L, false)]
	public void AFeatureWithNoPositiveTtlIsLifetime(long ttl, bool lifetime)
	{
		Assert.Equal(lifetime, new Feature("f", null, "v", ttl).IsLifetime());
	}

	[Fact]
	public void ApplicationsAndCodeErrorsTellWhatTheyHold()
	{
		// The boolean picks what the string is: true makes it a scheme, false a bundle id, and
		// each application answers true for just one of the two.
		var scheme = new Batch.Application("game://", true);
		var bundle = new Batch.Application("com.example.game", false);
		Assert.True(scheme.HasScheme() && !scheme.HasBundleId());
		Assert.True(bundle.HasBundleId() && !bundle.HasScheme());

		Assert.False(new CodeErrorInfo(CodeErrorInfoType.App).HasMissingApplications());
		// An IncompleteApp error with an empty list has no missing applications; only a non-empty
		// list does.
		Assert.False(new CodeErrorInfo(CodeErrorInfoType.IncompleteApp, new List<Batch.Application>()).HasMissingApplications());
		var missing = new CodeErrorInfo(CodeErrorInfoType.IncompleteApp, new List<Batch.Application> { bundle });
		Assert.True(missing.HasMissingApplications());
		Assert.Equal(CodeErrorInfoType.IncompleteApp, missing.Type);
	}

	[Fact]
	public void JsonReadsFallBackToTheDefaultOnAWrongType()
	{
		// The object holds a string, an int, a number too large for int, a double, a bool, an
		// array and a null, so each getter meets right and wrong types.
		JsonData data = JsonMapper.ToObject("{\"name\":\"abi\",\"count\":3,\"big\":5000000000,\"ratio\":1.5,\"on\":true,\"list\":[1],\"none\":null}");

		Assert.Equal("abi", data.GetString("name", "d"));
		// GetString turns the number 3 into "3" but falls back to the default for an array, a null
		// or a missing key.
		Assert.Equal("3", data.GetString("count", "d"));
		Assert.Equal("d", data.GetString("list", "d"));
		Assert.Equal("d", data.GetString("missing", "d"));
		Assert.Equal("d", data.GetString("none", "d"));
		Assert.Equal(3, data.GetInt("count", -1));
		// GetInt rejects the double 1.5 and the string; GetLong accepts both 3 and 5000000000,
		// which does not fit in an int.
		Assert.Equal(-1, data.GetInt("ratio", -1));
		Assert.Equal(-1, data.GetInt("name", -1));
		Assert.Equal(5000000000L, data.GetLong("big", -1));
		Assert.Equal(3L, data.GetLong("count", -1));
		Assert.Equal(-1L, data.GetLong("ratio", -1));
		Assert.True(data.GetBool("on", false));
		Assert.True(data.GetBool("count", true));
		Assert.True(data.HasKey("list"));
		// A key whose value is null reports as absent, and an array answers false for any key.
		Assert.False(data.HasKey("none"));
		Assert.False(data.HasKey("missing"));
		Assert.False(JsonMapper.ToObject("[1,2]").HasKey("name"));
	}

	[Fact]
	public void LoggerWritesOnlyOutsideDebugMode()
	{
		// Only the calls with false as their first argument write anything. The "hidden" pair,
		// passed true, must leave no trace.
		Batch.Internal.Logger.Error(false, "Call", "timeout");
		Batch.Internal.Logger.Log(false, "Start", "ok");
		Batch.Internal.Logger.Error(true, "Call", "hidden");
		Batch.Internal.Logger.Log(true, "Start", "hidden");

		// Messages come out as "[Batch][tag] message". The error shows up in both lists, so Logs
		// holds two entries in call order.
		Assert.Equal(new[] { "[Batch][Call] timeout" }, Host.Errors);
		Assert.Equal(new[] { "[Batch][Call] timeout", "[Batch][Start] ok" }, Host.Logs);
	}

	[Fact]
	public void BridgeReturnsNullInTheEditor()
	{
		// With the editor flag on, Call returns null without reaching any native class.
		Host.IsEditor = true;
		Assert.Null(new Bridge().Call("START", "{}"));
	}

	[Fact]
	public void BridgeHandsActionAndParametersToTheNativeClass()
	{
		object[] received = null;
		// The handler stands in for the Java class. The bridge invokes its "call" method with the
		// action and the JSON parameters as two arguments, and returns the handler's result.
		Host.RegisterJavaClass("com.batch.android.unity.BatchUnityBridge", (method, args) => {
			Assert.Equal("call", method);
			received = args;
			return "done";
		});

		Assert.Equal("done", new Bridge().Call("START", "{\"key\":1}"));
		Assert.Equal(new object[] { "START", "{\"key\":1}" }, received);
	}

	[Fact]
	public void ANativeFailureIsLoggedAndGivesNull()
	{
		Host.RegisterJavaClass("com.batch.android.unity.BatchUnityBridge", (method, args) => {
			// A throw on the native side is caught inside Call.
			throw new InvalidOperationException("native crash");
		});

		// The failure gives null and exactly one error tagged Call. StartsWith leaves room for
		// text after the message.
		Assert.Null(new Bridge().Call("START", "{}"));
		Assert.Single(Host.Errors);
		Assert.StartsWith("[Batch][Call] native crash", Host.Errors[0]);
	}
}
