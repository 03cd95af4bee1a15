/*
 * Carries one record as public get/set auto-properties with no logic, so each field takes any
 * value assigned; strings start null and dates start at DateTime.MinValue.
 */
using System;

namespace ClickToGet.ViewModel
{
    public class BOMModel
    {
        public int ID { get; set; }
        public string SAPMETHOD { get; set; }
        public RecipeEnum Recipe { get; set; }
        public string MDLStateCD { get; set; }
        public string StructureAU { get; set; }
        public string Structure_CD { get; set; }
        public double Baseline { get; set; }
        public double MaxScrap { get; set; }
        public double MinScrap { get; set; }
        public DateTime StichDate { get; set; }
        public string RecipeAU { get; set; }
        public string RecipeName { get; set; }
        public DateTime LastChanged { get; set; }
        public DateTime LastCheck { get; set; }
        /// <summary>
        /// Checksum is only stored here, never computed, so it stays unchanged when other
        /// properties are edited.
        /// </summary>
        public string Checksum { get; set; }
    }
}
