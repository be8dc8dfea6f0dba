// Mono only: EF Core's async calls (SaveChangesAsync, ToListAsync, ...) fail under Mono when the
// package System.Threading.Tasks.Extensions brings its own ValueTask beside mscorlib's (Mono ships a
// forwarding facade only for its mobile profiles). The build turns this file into a facade of that
// name (ilasm) that forwards the types to mscorlib, and puts it beside the programs and the tests.
.assembly extern mscorlib { .publickeytoken = (B7 7A 5C 56 19 34 E0 89) .ver 4:0:0:0 }
.assembly System.Threading.Tasks.Extensions
{
  .ver 4:2:1:0
}
.module System.Threading.Tasks.Extensions.dll
.class extern forwarder System.Threading.Tasks.ValueTask { .assembly extern mscorlib }
.class extern forwarder System.Threading.Tasks.ValueTask`1 { .assembly extern mscorlib }
.class extern forwarder System.Threading.Tasks.Sources.IValueTaskSource { .assembly extern mscorlib }
.class extern forwarder System.Threading.Tasks.Sources.IValueTaskSource`1 { .assembly extern mscorlib }
.class extern forwarder System.Threading.Tasks.Sources.ValueTaskSourceOnCompletedFlags { .assembly extern mscorlib }
.class extern forwarder System.Threading.Tasks.Sources.ValueTaskSourceStatus { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.AsyncMethodBuilderAttribute { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.AsyncValueTaskMethodBuilder { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.AsyncValueTaskMethodBuilder`1 { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.ConfiguredValueTaskAwaitable { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.ConfiguredValueTaskAwaitable`1 { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.ValueTaskAwaiter { .assembly extern mscorlib }
.class extern forwarder System.Runtime.CompilerServices.ValueTaskAwaiter`1 { .assembly extern mscorlib }
.class extern ConfiguredValueTaskAwaiter { .class extern System.Runtime.CompilerServices.ConfiguredValueTaskAwaitable }
.class extern ConfiguredValueTaskAwaiter { .class extern System.Runtime.CompilerServices.ConfiguredValueTaskAwaitable`1 }
