using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities;

namespace EvreVex.Galralin.DynamicEntity.FieldDefinitions;

public class FieldDefinition : AggregateRoot<Guid>
{
    public string Name { get; set; } = null!;

    /// <summary>The label shown when no label of the asked culture is known.</summary>
    public string DisplayName { get; set; } = null!;

    /// <summary>Labels by culture name, such as "es" or "es-MX".</summary>
    public Dictionary<string, string> Labels { get; set; } = new();

    /// <summary>
    /// The label of the culture, else of its parent language, else DisplayName. Without a culture,
    /// DisplayName.
    /// </summary>
    public string GetDisplayName(string? culture = null)
    {
        var language = GetLanguage(culture);
        return language is null ? DisplayName : Labels[language];
    }

    /// <summary>The culture whose label GetDisplayName gives, or null when it gives DisplayName.</summary>
    public string? GetLanguage(string? culture)
    {
        while (!string.IsNullOrEmpty(culture))
        {
            if (Labels.ContainsKey(culture))
            {
                return culture;
            }

            // "es-MX" falls back to "es".
            var dash = culture.LastIndexOf('-');
            culture = dash > 0 ? culture[..dash] : null;
        }

        return null;
    }
}
