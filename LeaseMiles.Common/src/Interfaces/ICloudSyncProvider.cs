/*
 * Contract for pushing lease lists out and for receiving changed lease lists through a registered
 * callback until it is deregistered.
 */
using System;
using System.Collections.Generic;
using LeaseMiles.Common.Model;

namespace LeaseMiles.Common.Interfaces
{
    public interface ICloudSyncProvider
    {
        void RegisterForCloudChanges(Action<List<Lease>> changes);

        void DeRegisterFromCloudChanges();

        void UpdateCloudWithChanges(List<Lease> changes);
    }
}
