/*
 * Window closing hooks: a bool-returning OnClosing, OnClosed, and a CloseRequest event.
 */
using System;

namespace WELTEVIA.Infrastructure.Services
{
    public interface IPrismWindowClose
    {
        bool OnClosing();
        void OnClosed();
        event System.Action CloseRequest;
    }
}
