/*
 * One contact row as read from a DataTable by EntitySerializer; the image and tags fields stay
 * null when their columns are absent.
 */
using System;

namespace VehicleTracerCommon
{
    public class ContactRow
    {
        public string numbers_text { get; set; }
        public int count { get; set; }
        public Guid frame_id { get; set; }
        public string frame_url { get; set; }
        public string plate_url { get; set; }
        public byte[] frame_image { get; set; }
        public byte[] plate_image { get; set; }
        public string tags { get; set; }
    }
}
