/*
 * Reads JSON dates with the ISO converter first. If that throws, it parses the raw token text with
 * the "DA" culture's date formats instead.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    public class CompositeIsoDateTimeConverter : IsoDateTimeConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (Exception)
            {
                // If this parse also fails, its exception escapes to the serializer.
                return DateTime.Parse(reader.Value.ToString(), CultureInfo.CreateSpecificCulture("DA"));
            }
        }
    }
}
