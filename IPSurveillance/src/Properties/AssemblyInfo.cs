using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("IPSurveillance.Tests")]
