/*
 * Takes calls from the view, wraps each one in a Request subclass that carries its arguments and
 * callbacks, and runs it in the background. Every public entry point follows the same order: build
 * the request, enqueue it, then at once dequeue the oldest queued request and start its run() on a
 * new thread. Results therefore come back asynchronously through the IControllerToView and
 * IControllerToModel callbacks, on the worker thread rather than the caller's.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CommonClasses;
using HEMModel;
using MucProtocol;
using SemProtocol;

namespace HEMController
{
    public class Controller : IViewToController
    {
        /// <summary>
        /// FIFO that holds requests between addRequest and executeNextRequest; because each entry
        /// point enqueues and dequeues in one call, a single-threaded caller leaves it empty
        /// between calls.
        /// </summary>
        private Queue<Request> requestQueue;

        public Controller()
        {
            requestQueue = new Queue<Request>();
        }

        public void addRequest(Request request)
        {
            requestQueue.Enqueue(request);
        }

        /// <summary>
        /// Dequeues the oldest request and starts its run() on a fresh thread without waiting for
        /// it, so several requests can run at the same time. Queue.Dequeue throws
        /// InvalidOperationException if the queue is empty.
        /// </summary>
        public void executeNextRequest()
        {
            Thread thread = new Thread(requestQueue.Dequeue().run);
            thread.Start();
        }

        #region ---------------------- View to controller ----------------------

        public void semDetect(IControllerToView callback)
        {
            Request request = new SemDetectRequest(callback);

            addRequest(request);
            executeNextRequest();
        }

        public void semReadout(string serialNumber, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            Request request = new SemProfileRequest(serialNumber, callbackView, callbackModel, profileToUpdate);

            addRequest(request);
            executeNextRequest();
        }

        public void mucDetect(String ipAddress, String password, IControllerToView callback)
        {
            Request request = new MucDetectRequest(ipAddress, password, callback);

            addRequest(request);
            executeNextRequest();
        }


        public void mucReadout(String ipAddress, String password, int profileIndex, DateTime startTime,
            DateTime endTime, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            Request request = new MucProfileRequest(ipAddress, password, profileIndex, startTime, endTime, callbackView, callbackModel, profileToUpdate);

            addRequest(request);
            executeNextRequest();
        }

        public void databaseLoad(String name, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            Request request = new DatabaseProfileRequest(name, callbackView, callbackModel, profileToUpdate);

            addRequest(request);
            executeNextRequest();
        }

        public void profileProcess(int operation, int profileIndex1, int profileIndex2, int selectedIndex1, int selectedIndex2, 
            DateTime startTime, DateTime endTime, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            Request request = new ProcessingProfileRequest(operation, profileIndex1, profileIndex2, selectedIndex1, selectedIndex2, 
                startTime, endTime, callbackView, callbackModel, profileToUpdate);

            addRequest(request);
            executeNextRequest();
        }

        #endregion

    }
}
