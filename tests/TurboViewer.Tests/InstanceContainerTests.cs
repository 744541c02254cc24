/*
 * Checks the container's registration forms and its failures. A plain factory gives a new object
 * on each Resolve, while the singleton flag reuses one object that the container disposes.
 * Instances can be registered under a name, and child resolvers answer for the parent. The fluent
 * For/Named/With form reaches the same registrations. Unknown types, unknown or blank names, a
 * duplicate name and a child added twice all throw.
 */
using System;
using System.Linq;
using Velrilin.Design.TurboViewer.Framework.IoC;
using Xunit;

namespace TurboViewer.Tests
{
    public class InstanceContainerTests
    {
        private interface IService { }

        private sealed class Service : IService, IDisposable
        {
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        [Fact]
        public void TransientSingletonInstanceAndNamedRegistrations()
        {
            var container = new InstanceContainer();
            container.RegisterType<Service>(r => new Service());
            // With true, IService becomes a singleton: two resolves return one object, and
            // disposing the container disposes it.
            container.RegisterType<IService>(r => new Service(), true);
            var given = new Service();
            container.RegisterType<IService>(given, "Given");

            Assert.NotSame(container.Resolve<Service>(), container.Resolve<Service>());
            Assert.Same(container.Resolve<IService>(), container.Resolve<IService>());
            Assert.Same(given, container.Resolve<IService>("Given"));
            // ResolveAll returns two: the unnamed singleton and the named instance.
            Assert.Equal(2, container.ResolveAll<IService>().Count);
            Assert.Contains(given, container.ResolveAll<IService>());

            var singleton = (Service)container.Resolve<IService>();
            container.Dispose();
            Assert.True(singleton.Disposed);
        }

        [Fact]
        public void ChildContainersAndArgumentsAndFluentForm()
        {
            var container = new InstanceContainer();
            var first = new InstanceContainer();
            var second = new InstanceContainer();
            // Factories that take an argument are chosen by its type: int 3 gives "xxx", and
            // string "ab" gives "abab".
            second.RegisterType<string, int>((r, n) => new string('x', n));
            second.RegisterType<string, string>((r, s) => s + s);
            second.RegisterType<IService>(r => new Service(), "Named");
            container.AddChildInstanceResolver(first);
            container.AddChildInstanceResolver(second);

            // Resolved through the parent: the first child has nothing registered, so the second
            // one answers.
            Assert.Equal("xxx", container.Resolve<string, int>(3));
            Assert.IsType<Service>(container.For<IService>().Named("Named").Resolve());
            Assert.Equal("abab", second.For<string>().With("ab").Resolve());
            // Adding a child that is already attached throws.
            Assert.Throws<InvalidOperationException>(() => container.AddChildInstanceResolver(second));
        }

        [Fact]
        public void UnregisteredAndDuplicateRegistrationsFail()
        {
            var container = new InstanceContainer();
            Assert.Throws<InvalidOperationException>(() => container.Resolve<IService>());
            // With nothing registered, TryResolve returns false instead of throwing.
            Assert.False(container.TryResolve(out IService missing));

            container.RegisterType<IService>(r => new Service(), "One");
            // A second registration under the same name throws.
            Assert.Throws<InvalidOperationException>(() => container.RegisterType<IService>(r => new Service(), "One"));
            Assert.Throws<InvalidOperationException>(() => container.Resolve<IService>("Two"));
            // A name that is only whitespace is rejected with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => container.For<IService>().Named(" "));
        }
    }
}
