// Stands in for Unity's engine assembly: lets the game, the host and the tests reach the stand-ins' internals.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game")]
[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]
