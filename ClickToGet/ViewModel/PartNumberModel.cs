/*
 * Carries one part record as public get/set auto-properties with no validation or behavior; unset
 * strings stay null and unset dates stay DateTime.MinValue.
 */
using System;

namespace ClickToGet.ViewModel
{
    public class PartNumberModel
    {
        public int ID { get; set; }
        public string MDLStateCD { get; set; }
        public string PartCD { get; set; }
        public string PartSuffix { get; set; }
        /// <summary>
        /// FullCD is set on its own and is not derived from PartCD and PartSuffix in this class.
        /// </summary>
        public string FullCD { get; set; }
        public string PartAU { get; set; }
        public string PartStatus { get; set; }
        public string PartNM { get; set; }
        public DateTime StichDate { get; set; }
        public string ShortPartNM { get; set; }
        public string PartGroup { get; set; }
        public DateTime LastChanged { get; set; }
        public DateTime LastCheck { get; set; }
        public string Checksum { get; set; }
        

    }
}
