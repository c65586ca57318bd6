/*
 * A menu entry with an id, title and icon. Its constructor defaults TargetType to RootPageDetail,
 * so an entry that sets no type keeps that page type.
 */
using FamilyTree.Views;

using System;
namespace FamilyTree.Models
{
    public class RootPageMenuItem
    {
        public RootPageMenuItem()
        {
            TargetType = typeof(RootPageDetail);
        }
        public int Id { get; set; }
        public string Title { get; set; }

        public Type TargetType { get; set; }
        public string Icon { get; set; }
    }
}
