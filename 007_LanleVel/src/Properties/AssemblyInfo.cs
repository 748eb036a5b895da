using System.Runtime.CompilerServices;

// The tests point LanguageHelper at a temporary language folder.
[assembly: InternalsVisibleTo("SoltaRix.Tests")]
