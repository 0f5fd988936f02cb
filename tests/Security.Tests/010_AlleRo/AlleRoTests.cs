using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AlleRo;
using Xunit;

namespace Security.Tests.AlleRo
{
    public class DelayedThreadTests
    {
        [Fact]
        public void RepeatedTriggersRunTheActionOnceAfterTheLastDeadline()
        {
            var runs = 0;
            var delayed = new DelayedThread(() => Interlocked.Increment(ref runs));
            for (var i = 0; i < 5; i++)
            {
                delayed.TriggerInMs(300);
                Thread.Sleep(20);
            }
            Assert.Equal(0, runs);
            Thread.Sleep(800);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void ATriggerWhileTheActionRunsRunsItAgain()
        {
            var runs = 0;
            var delayed = new DelayedThread(() => { Thread.Sleep(300); Interlocked.Increment(ref runs); });
            delayed.TriggerInMs(0);
            Thread.Sleep(200);
            delayed.TriggerInMs(0);
            Thread.Sleep(1200);
            Assert.Equal(2, runs);
        }
    }

    public class GroupedObservableCollectionTests
    {
        [Fact]
        public void GroupsItemsUnderTheirKey()
        {
            var groups = new[] { "apple", "avocado", "banana" }
                .GroupBy(s => s[0])
                .Select(g => new GroupedObservableCollection<char, string>(g.Key, g))
                .ToList();
            Assert.Equal(new[] { 'a', 'b' }, groups.Select(g => g.Key));
            Assert.Equal(new[] { "apple", "avocado" }, groups[0]);
        }
    }

    public class InMemoryCacheTests
    {
        private class Item { }

        [Fact]
        public void GetOrAddKeepsOneValuePerKey()
        {
            var cache = InMemoryCache<Item>.Instance;
            var key = Guid.NewGuid().ToString();
            var first = cache.GetOrAdd(key, null, new Item());
            var calls = 0;
            Assert.Same(first, cache.GetOrAdd(key, null, k => { calls++; return new Item(); }));
            Assert.Equal(0, calls);
            Assert.NotSame(first, cache.GetOrAdd(Guid.NewGuid().ToString(), null, new Item()));
            Assert.True(cache.Contains(key));
        }

        [Fact]
        public void ExpiredEntriesAreRefreshedOrDropped()
        {
            var cache = InMemoryCache<Item>.Instance;
            var key = Guid.NewGuid().ToString();
            var first = cache.GetOrAdd(key, TimeSpan.FromMilliseconds(50), new Item());
            Thread.Sleep(100);
            var second = cache.GetOrAdd(key, TimeSpan.FromMilliseconds(50), new Item());
            Assert.NotSame(first, second);
            Thread.Sleep(100);
            Assert.False(cache.Contains(key));
        }

        [Fact]
        public void GetOrAddOnDifferentKeysAtOnceKeepsEveryEntry()
        {
            var cache = InMemoryCache<Item>.Instance;
            var keys = Enumerable.Range(0, 2000).Select(i => Guid.NewGuid().ToString()).ToList();
            var added = new ConcurrentDictionary<string, Item>();
            Parallel.ForEach(keys, key => added[key] = cache.GetOrAdd(key, null, new Item()));

            Assert.All(keys, key => Assert.Same(added[key], cache.GetOrAdd(key, null, new Item())));
        }
    }

    public class JalrotorEventAggregatorTests
    {
        private class Message { }
        private class DerivedMessage : Message { }
        private class Receiver
        {
            public int Count;
            public void OnMessage(Message m) => Count++;
        }

        [Fact]
        public void PublishReachesSubscribersOfTheExactTypeUntilUnsubscribed()
        {
            var aggregator = new JalrotorEventAggregator();
            var receiver = new Receiver();
            aggregator.Subscribe<Message>(receiver.OnMessage);

            aggregator.Publish(new Message());
            aggregator.Publish(new DerivedMessage());
            Assert.Equal(1, receiver.Count);

            aggregator.UnSubscribe<Message>(receiver.OnMessage);
            aggregator.Publish(new Message());
            Assert.Equal(1, receiver.Count);
        }

        [Fact]
        public void LambdaCapturingALocalKeepsReceivingAfterACollection()
        {
            var aggregator = new JalrotorEventAggregator();
            var counter = SubscribeCounter(aggregator);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            aggregator.Publish(new Message());
            Assert.Equal(1, counter[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int[] SubscribeCounter(JalrotorEventAggregator aggregator)
        {
            var counter = new int[1];
            aggregator.Subscribe<Message>(m => counter[0]++);
            return counter;
        }
    }

    public class NamedLockerTests
    {
        [Fact]
        public void OneLockPerNameUntilRemoved()
        {
            var locker = new NamedLocker();
            var a = locker.GetLock("a");
            Assert.Same(a, locker.GetLock("a"));
            Assert.NotSame(a, locker.GetLock("b"));
            Assert.Equal(3, locker.RunWithLock("a", () => Monitor.IsEntered(a) ? 3 : 0));
            locker.RemoveLock("a");
            Assert.NotSame(a, locker.GetLock("a"));
        }
    }

    public class NetworkFilterTests
    {
        private static List<string> Range(string from, string to) =>
            new NetworkFilterIpRange { IpFrom = IPAddress.Parse(from), IpTo = IPAddress.Parse(to) }
                .GetIpsInNetwork().Select(ip => ip.ToString()).ToList();

        [Fact]
        public void RangeListsEveryAddressInEitherOrder()
        {
            var expected = new[] { "10.0.0.254", "10.0.0.255", "10.0.1.0", "10.0.1.1" };
            Assert.Equal(expected, Range("10.0.0.254", "10.0.1.1"));
            Assert.Equal(expected, Range("10.0.1.1", "10.0.0.254"));
        }

        [Fact]
        public void RangeEndsAtTheLastAddress()
        {
            Assert.Equal(new[] { "255.255.255.254", "255.255.255.255" }, Range("255.255.255.254", "255.255.255.255"));
        }

        [Fact]
        public void Ipv6RangeKeepsFullAddresses()
        {
            Assert.Equal(new[] { "fe80::1", "fe80::2" }, Range("fe80::1", "fe80::2"));
            Assert.Equal(new[] { "::1", "::2" }, Range("::1", "::2"));
        }

        [Fact]
        public void RangeOfMixedFamiliesIsRejected()
        {
            Assert.ThrowsAny<Exception>(() => Range("10.0.0.1", "::1"));
        }

        [Fact]
        public void SubnetListsNetworkToBroadcastIgnoringHostBits()
        {
            var filter = new NetworkFilterNetworkAddress { Network = IPAddress.Parse("192.168.1.6"), Subnetmask = IPAddress.Parse("255.255.255.252") };
            var ips = filter.GetIpsInNetwork().Select(ip => ip.ToString()).OrderBy(s => s).ToList();
            Assert.Equal(new[] { "192.168.1.4", "192.168.1.5", "192.168.1.6", "192.168.1.7" }, ips);
            Assert.True(filter.DoesFilterContainIp(IPAddress.Parse("192.168.1.5")));
            Assert.False(filter.DoesFilterContainIp(IPAddress.Parse("192.168.1.8")));
        }
    }

    public class LinqHelperTests
    {
        [Fact]
        public void SplitListCutsIntoGroupsWithTheRemainderLast()
        {
            Assert.Equal(new[] { 3, 3, 1 }, Enumerable.Range(0, 7).SplitList(3).Select(l => l.Count));
            Assert.Single(new int[0].SplitList(3));
            // maxCount bounds the start index of the chunks
            Assert.Equal(new[] { 3, 3 }, Enumerable.Range(0, 10).SplitList(3, 4).Select(l => l.Count));
        }

        [Fact]
        public void BuildListPartiallyJoinsTheChunkResults()
        {
            var chunks = 0;
            var result = Enumerable.Range(1, 5).BuildListPartially<int, int>(l => { chunks++; return l.Count == 1 ? null : l.Select(x => x * 10).ToList(); }, 2);
            Assert.Equal(3, chunks);
            Assert.Equal(new[] { 10, 20, 30, 40 }, result);
        }

        [Fact]
        public void DistinctByKeepsTheFirstPerKey()
        {
            Assert.Equal(new[] { "a1", "b1" }, new[] { "a1", "b1", "a2" }.DistinctBy(s => s[0]));
        }

        [Fact]
        public void EmptyFirstOfAndBuildList()
        {
            var words = new[] { "x", "yy" };
            Assert.True(words.Empty(w => w.Length > 2));
            Assert.False(words.Empty());
            Assert.Equal("YY", words.FirstOf(w => w.Length == 2 ? w.ToUpper() : null));
            Assert.Equal(new[] { "x", "y", "y" }, words.BuildList(w => w.Select(c => c.ToString())));
        }

        [Fact]
        public void SortOutEqualItemsByKeepsItemsOnlyWhenEveryEqualItemAgrees()
        {
            var comparer = StringComparer.OrdinalIgnoreCase;
            var result = new[] { "a", "b", "c" }.SortOutEqualItemsBy(new[] { "A", "B", "b" }, (x, y) => x == y, comparer);
            Assert.Equal(new[] { "c" }, result);
        }
    }
}
