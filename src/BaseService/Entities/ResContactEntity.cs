/*
 * Contact record with an identifier and display name, used as interceptor input.
 */
using System;

namespace GALREVAN.BaseService.Entities
{
    public class ResContactEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
