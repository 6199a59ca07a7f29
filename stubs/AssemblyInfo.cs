// Stands in for Unity's engine assembly: lets the host and the tests reach the stand-ins' internals.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]
